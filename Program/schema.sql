-- The program's database on PostgreSQL: schema dbo first on the search path, so that both
-- "db.dbo.table" and plain table names work, the server functions the program's SQL calls that
-- PostgreSQL lacks, and the tables the jobs read and write.
-- Run as the database's owner: psql -d <db> -f schema.sql
CREATE SCHEMA IF NOT EXISTS dbo;
DO $$ BEGIN
  EXECUTE format('ALTER DATABASE %I SET search_path = dbo, public', current_database());
END $$;
SET search_path = dbo, public;

-- LEN counts the characters without trailing blanks.
CREATE OR REPLACE FUNCTION dbo.len(text) RETURNS integer LANGUAGE sql IMMUTABLE AS
  $$ SELECT length(rtrim($1)) $$;
CREATE OR REPLACE FUNCTION dbo.len(numeric) RETURNS integer LANGUAGE sql IMMUTABLE AS
  $$ SELECT length($1::text) $$;
-- STR: a number as right-aligned text, 10 wide and no decimals unless given.
CREATE OR REPLACE FUNCTION dbo.str(numeric, integer DEFAULT 10, integer DEFAULT 0) RETURNS text LANGUAGE sql IMMUTABLE AS
  $$ SELECT lpad(round($1, $3)::text, $2) $$;
CREATE OR REPLACE FUNCTION dbo.isnull(anyelement, anyelement) RETURNS anyelement LANGUAGE sql IMMUTABLE AS
  $$ SELECT coalesce($1, $2) $$;
CREATE OR REPLACE FUNCTION dbo.getdate() RETURNS timestamp LANGUAGE sql STABLE AS
  $$ SELECT localtimestamp $$;

-- Program parameters (code, value).
CREATE TABLE IF NOT EXISTS paramsam (
  kod varchar(40) PRIMARY KEY,
  hodnota varchar(250) NOT NULL DEFAULT ''
);
