-- Stands in for SQL Server: what the given SQL Server statements need and PostgreSQL lacks.
create schema if not exists dbo;

create or replace function isnull(value anycompatible, replacement anycompatible)
returns anycompatible language sql immutable as $$ select coalesce(value, replacement) $$;

-- len(): length without trailing blanks
create or replace function len(value text)
returns int language sql immutable as $$ select length(rtrim(value)) $$;

-- + on strings
create operator + (leftarg = text, rightarg = text, function = textcat);

-- RoundFix(value, digits): rounds half away from zero
create or replace function RoundFix(value numeric, digits int)
returns numeric language sql immutable as $$ select round(value, digits) $$;
