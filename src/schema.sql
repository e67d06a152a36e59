-- Database of the terminology edit service (PostgreSQL). A constant column kind_* lets a foreign key name the
-- attribute kind a value must be: renaming the value follows into what uses it, deleting a used one fails.
create table code_system (id text primary key, version text, full_name text, description text);

create table code_system_attribute (
    code_system_id text not null references code_system on delete cascade, kind text not null, value text not null,
    primary key (code_system_id, kind, value));

create table association (
    code_system_id text not null references code_system on delete cascade, relation text not null,
    kind text not null default 'relation' check (kind = 'relation'),
    is_symetric boolean not null, is_transitive boolean not null, reverse_relation text,
    primary key (code_system_id, relation),
    foreign key (code_system_id, kind, relation) references code_system_attribute on update cascade);

create table concept (
    code_system_id text not null references code_system on delete cascade, code text not null, status text,
    primary key (code_system_id, code));

create table concept_property (
    id serial primary key, code_system_id text not null, concept_code text not null,
    property_code text not null, property_value text, language_code text, mime_type_code text,
    kind_property text not null default 'property' check (kind_property = 'property'),
    kind_language text not null default 'language' check (kind_language = 'language'),
    kind_mime_type text not null default 'mimeType' check (kind_mime_type = 'mimeType'),
    foreign key (code_system_id, concept_code) references concept on delete cascade,
    foreign key (code_system_id, kind_property, property_code) references code_system_attribute on update cascade,
    foreign key (code_system_id, kind_language, language_code) references code_system_attribute on update cascade,
    foreign key (code_system_id, kind_mime_type, mime_type_code) references code_system_attribute on update cascade);

create table concept_designation (
    id serial primary key, code_system_id text not null, concept_code text not null,
    designation text not null, language_code text not null, is_preferred boolean not null,
    kind_language text not null default 'language' check (kind_language = 'language'),
    foreign key (code_system_id, concept_code) references concept on delete cascade,
    foreign key (code_system_id, kind_language, language_code) references code_system_attribute on update cascade);

create table concept_relationship (
    code_system_id text not null, source_code text not null, relation text not null, target_code text not null,
    primary key (code_system_id, source_code, relation, target_code),
    foreign key (code_system_id, source_code) references concept on delete cascade,
    foreign key (code_system_id, target_code) references concept,
    foreign key (code_system_id, relation) references association on update cascade);

create table vocabulary_domain (name text primary key, description text, restricts_domain text references vocabulary_domain);

create table map (
    name text primary key,
    source_code_system_id text not null references code_system, source_version text,
    target_code_system_id text not null references code_system, target_version text, description text);

create table map_entry (
    map_name text not null references map on update cascade on delete cascade,
    source_code_system_id text not null, source_code text not null,
    target_code_system_id text not null, target_code text not null, quality text,
    primary key (map_name, source_code, target_code),
    foreign key (source_code_system_id, source_code) references concept,
    foreign key (target_code_system_id, target_code) references concept);

create table value_set (
    id text primary key, name text not null unique, based_on_code_system_id text references code_system,
    all_codes boolean not null, defining_expression text, description text);

create table value_set_code (
    value_set_id text not null references value_set on delete cascade,
    code_system_id text not null, concept_code text not null, is_head_code boolean not null,
    primary key (value_set_id, code_system_id, concept_code),
    foreign key (code_system_id, concept_code) references concept);

create table value_set_include (
    value_set_id text not null references value_set on delete cascade,
    included_value_set_id text not null references value_set,
    primary key (value_set_id, included_value_set_id));

create table value_set_domain (
    value_set_id text not null references value_set on delete cascade,
    vocabulary_domain text not null references vocabulary_domain, context text not null,
    primary key (vocabulary_domain, context, value_set_id));

create table value_set_expansion (
    value_set_id text not null references value_set on delete cascade,
    code_system_id text not null, concept_code text not null,
    primary key (value_set_id, code_system_id, concept_code),
    foreign key (code_system_id, concept_code) references concept on delete cascade);
