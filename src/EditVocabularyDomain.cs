/*
 * Inserts, updates and deletes vocabulary domains by name, index by index over parallel lists
 * checked by Pairs. Each domain may name another domain it restricts; an empty string for that
 * name is stored as NULL through nullif. Every method passes its arguments to Given and runs its
 * statements inside one Call lambda.
 */
using System.Collections.Generic;
using static MinoTia.EVS.CTSEdit.ExceptionType;

namespace MinoTia.EVS.CTSEdit
{
    /** Implements IEditVocabularyDomain; an empty restricted domain is none */
    public class EditVocabularyDomain : EditService, IEditVocabularyDomain
    {
        /// <summary>
        /// Inserts one domain per index; description[i] and restrictsDomain[i] belong to
        /// vocabularyDomain[i].
        /// </summary>
        public void Insert(List<string> vocabularyDomain, List<string> description, List<string> restrictsDomain)
        {
            Given(vocabularyDomain, description, restrictsDomain);
            Pairs(Fault<UnexpectedNumberOfAttributes>(), vocabularyDomain, description, restrictsDomain);
            Call(db =>
            {
                for (int i = 0; i < vocabularyDomain.Count; i++)
                {
                    // An empty or null name is rejected before the insert.
                    if (string.IsNullOrEmpty(vocabularyDomain[i])) throw Custom(InvalidVocabularyDomain, "empty name");
                    // Exec is handed InvalidVocabularyDomain with "name restricted" as its text.
                    db.Exec(InvalidVocabularyDomain, vocabularyDomain[i] + " " + restrictsDomain[i],
                        "insert into vocabulary_domain values (@p0, @p1, nullif(@p2, ''))", vocabularyDomain[i], description[i], restrictsDomain[i]);
                }
            });
        }

        /// <summary>
        /// The name selects the row; the description and the restricted domain are replaced, with
        /// an empty restricted domain becoming NULL.
        /// </summary>
        public void Udate(List<string> vocabularyDomain, List<string> descriptionNew, List<string> restrictsDomainNew)
        {
            Given(vocabularyDomain, descriptionNew, restrictsDomainNew);
            Pairs(Fault<UnexpectedNumberOfAttributes>(), vocabularyDomain, descriptionNew, restrictsDomainNew);
            Call(db =>
            {
                // A count of 0 means no domain has that name, and it is reported as Unexpected.
                for (int i = 0; i < vocabularyDomain.Count; i++)
                    if (db.Exec("update vocabulary_domain set description = @p1, restricts_domain = nullif(@p2, '') where name = @p0",
                        vocabularyDomain[i], descriptionNew[i], restrictsDomainNew[i]) == 0)
                        throw Unexpected("Vocabulary domain " + vocabularyDomain[i] + " is not stored");
            });
        }

        /** A domain that others refer to stays (foreign keys) */
        public void Delete(List<string> vocabularyDomain)
        {
            Given(vocabularyDomain);
            Call(db =>
            {
                // Deletes one domain per name; a name that matches no row raises Unexpected.
                foreach (var name in vocabularyDomain)
                    if (db.Exec("delete from vocabulary_domain where name = @p0", name) == 0) throw Unexpected("Vocabulary domain " + name + " is not stored");
            });
        }
    }
}
