using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using Npgsql;

namespace MinoTia.EVS.CTSEdit
{
    /** One transaction on the database; the values of a statement are @p0, @p1, ... */
    public class Db : IDisposable
    {
        private readonly NpgsqlConnection connection;
        private readonly NpgsqlTransaction transaction;

        public Db()
        {
            connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CTSEdit"].ConnectionString);
            connection.Open();
            transaction = connection.BeginTransaction();
        }

        public int Exec(string sql, params object[] args)
        {
            using (var command = Command(sql, args)) return command.ExecuteNonQuery();
        }

        /** Exec where a failure of the statement is the fault onError */
        public int Exec(ExceptionType onError, string detail, string sql, params object[] args)
        {
            try { return Exec(sql, args); }
            catch (PostgresException) { throw EditService.Custom(onError, detail); }
        }

        /** Exec where a failure, or no row changed, is the fault onError */
        public void Must(ExceptionType onError, string detail, string sql, params object[] args)
        {
            if (Exec(onError, detail, sql, args) == 0) throw EditService.Custom(onError, detail);
        }

        public List<object[]> Rows(string sql, params object[] args)
        {
            var rows = new List<object[]>();
            using (var command = Command(sql, args))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                {
                    rows.Add(new object[reader.FieldCount]);
                    reader.GetValues(rows[rows.Count - 1]);
                }
            return rows;
        }

        public bool Has(string sql, params object[] args) { return Rows(sql, args).Count > 0; }

        public void Commit() { transaction.Commit(); }

        public void Dispose() { connection.Dispose(); }

        private NpgsqlCommand Command(string sql, object[] args)
        {
            var command = new NpgsqlCommand(sql, connection, transaction);
            for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
            return command;
        }
    }

    /** Base of the classes that implement the contracts */
    public abstract class EditService
    {
        protected const string CodeSystemSql = "select 1 from code_system where id = @p0";

        /** One transaction; an exception that is no fault becomes UnexpectedError */
        protected static void Call(Action<Db> work)
        {
            try
            {
                using (var db = new Db())
                {
                    work(db);
                    db.Commit();
                }
            }
            catch (FaultException) { throw; }
            catch (Exception e) { throw Unexpected(e.Message); }
        }

        public static FaultException<CustomException> Custom(ExceptionType type, string detail)
        {
            var custom = new CustomException(type, detail);
            return new FaultException<CustomException>(custom, custom.Text);
        }

        public static FaultException<UnexpectedError> Unexpected(string description)
        {
            return new FaultException<UnexpectedError>(new UnexpectedError(description), description);
        }

        public static FaultException<T> Fault<T>() where T : new()
        {
            return new FaultException<T>(new T());
        }

        /** names: the parameters' names, comma separated, in the order of values */
        protected static void NotNull(string names, params object[] values)
        {
            int i = Array.IndexOf(values, null);
            if (i >= 0) throw new FaultException<NullMethodeParameterOrNoValueStored>(new NullMethodeParameterOrNoValueStored(names.Split(',')[i]), "Parameter is null");
        }

        /** NotNull for a contract that lists no null fault */
        protected static void Given(params object[] values)
        {
            if (Array.IndexOf(values, null) >= 0) throw Unexpected("Parameter is null");
        }

        /** Lists that pair by position: fault when their lengths differ */
        protected static void Pairs(FaultException fault, params ICollection[] lists)
        {
            foreach (var list in lists) if (list.Count != lists[0].Count) throw fault;
        }
    }
}
