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
-- "+" joins texts, as in T-SQL.
DROP OPERATOR IF EXISTS dbo.+ (text, text);
CREATE OPERATOR dbo.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
-- "=" between a text and a whole number compares them as numbers, as T-SQL converts the text.
DROP OPERATOR IF EXISTS dbo.= (text, integer);
CREATE OR REPLACE FUNCTION dbo.text_eq_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS
  $$ SELECT $1::numeric = $2 $$;
CREATE OPERATOR dbo.= (LEFTARG = text, RIGHTARG = integer, FUNCTION = dbo.text_eq_int);
CREATE OR REPLACE FUNCTION dbo.getdate() RETURNS timestamp LANGUAGE sql STABLE AS
  $$ SELECT localtimestamp $$;

-- Program parameters (code, value).
CREATE TABLE IF NOT EXISTS paramsam (
  kod varchar(40) PRIMARY KEY,
  hodnota varchar(250) NOT NULL DEFAULT ''
);

-- The taxpayers' register: one row a taxpayer, keyed by rodcis (the VS, variable symbol).
-- 005's InsEvidPopl inserts all 47 columns in this order, without naming them.
CREATE TABLE IF NOT EXISTS evidpopl (
  tmst varchar(20) NOT NULL DEFAULT '',
  rodcis integer PRIMARY KEY,
  zapisal varchar(20) NOT NULL DEFAULT '',
  priezvisko varchar(100) NOT NULL DEFAULT '',
  meno varchar(50) NOT NULL DEFAULT '',
  ulica varchar(100) NOT NULL DEFAULT '',
  cislo numeric(10) NOT NULL DEFAULT 0,
  obec varchar(100) NOT NULL DEFAULT '',
  psc varchar(10) NOT NULL DEFAULT '',
  stat varchar(50) NOT NULL DEFAULT '',
  telefon varchar(30) NOT NULL DEFAULT '',
  mobil varchar(30) NOT NULL DEFAULT '',
  p_ulica varchar(100) NOT NULL DEFAULT '',
  p_ulica2 varchar(100) NOT NULL DEFAULT '',
  p_cislo varchar(20) NOT NULL DEFAULT '',
  p_obec varchar(100) NOT NULL DEFAULT '',
  p_psc varchar(10) NOT NULL DEFAULT '',
  titul varchar(30) NOT NULL DEFAULT '',
  titul_za varchar(30) NOT NULL DEFAULT '',
  p_stat varchar(50) NOT NULL DEFAULT '',
  ucet varchar(50) NOT NULL DEFAULT '',
  iban varchar(50) NOT NULL DEFAULT '',
  zdroj varchar(30) NOT NULL DEFAULT '',
  rc varchar(20) NOT NULL DEFAULT '',
  prav varchar(3) NOT NULL DEFAULT '.F.',
  rok varchar(4) NOT NULL DEFAULT '',
  nazov varchar(150) NOT NULL DEFAULT '',
  obecp integer NOT NULL DEFAULT 0,
  priezv_bez_abc varchar(150) NOT NULL DEFAULT '',
  poznamka varchar(250) NOT NULL DEFAULT '',
  obch_register numeric(10) NOT NULL DEFAULT 0,
  popis_osoby varchar(100) NOT NULL DEFAULT '',
  dic varchar(20) NOT NULL DEFAULT '',
  icdph varchar(20) NOT NULL DEFAULT '',
  upomienka numeric(10) NOT NULL DEFAULT 0,
  exekucia numeric(10) NOT NULL DEFAULT 0,
  datum_podania varchar(100) NOT NULL DEFAULT '',
  zlava numeric(10) NOT NULL DEFAULT 0,
  kontakt varchar(100) NOT NULL DEFAULT '',
  cp_meno varchar(100) NOT NULL DEFAULT '',
  kontakt2 varchar(100) NOT NULL DEFAULT '',
  poznamka2 varchar(250) NOT NULL DEFAULT '',
  idgovis varchar(100) NOT NULL DEFAULT '',
  ico numeric(12) NOT NULL DEFAULT 0,
  rc_manzel varchar(20) NOT NULL DEFAULT '',
  zruseny varchar(3) NOT NULL DEFAULT '.F.',
  okres varchar(100) NOT NULL DEFAULT ''
);

-- The cadastre (001): the import tables, named with the prefix G_IKNtext (kn_ here): owners on
-- ownership sheets (vl, LV), land users (uz), parcels (pa), buildings (cs), flats and premises
-- (bp) and the code lists drp, drs and pkk. crc/crc1 link an owner, crc a user, to a taxpayer.
CREATE TABLE IF NOT EXISTS kn_vl (
  id serial PRIMARY KEY,
  clv integer NOT NULL DEFAULT 0,
  pcs integer NOT NULL DEFAULT 0,
  vla varchar(150) NOT NULL DEFAULT '',
  vlabezdiakritiky varchar(150) NOT NULL DEFAULT '',
  ico numeric(12) NOT NULL DEFAULT 0,
  rci numeric(12) NOT NULL DEFAULT 0,
  crc integer NOT NULL DEFAULT 0,
  crc1 integer NOT NULL DEFAULT 0,
  ind varchar(1) NOT NULL DEFAULT '',
  kpv integer NOT NULL DEFAULT 0,
  kataster integer NOT NULL DEFAULT 0,
  zmena varchar(1) NOT NULL DEFAULT '',
  cit integer NOT NULL DEFAULT 1,
  men integer NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS kn_uz (
  cel integer NOT NULL DEFAULT 0,
  uzi varchar(150) NOT NULL DEFAULT '',
  uzbezdiakritiky varchar(150) NOT NULL DEFAULT '',
  ico numeric(12) NOT NULL DEFAULT 0,
  crc integer NOT NULL DEFAULT 0,
  kataster integer NOT NULL DEFAULT 0,
  kpv integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS kn_pa (
  cpa integer NOT NULL DEFAULT 0,
  clv integer NOT NULL DEFAULT 0,
  cel integer NOT NULL DEFAULT 0,
  kataster integer NOT NULL DEFAULT 0,
  pec integer NOT NULL DEFAULT 0,
  vym integer NOT NULL DEFAULT 0,
  pkk integer NOT NULL DEFAULT 0,
  drp integer NOT NULL DEFAULT 0,
  miv integer NOT NULL DEFAULT 0,
  zmena varchar(1) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS kn_cs (
  cpa integer NOT NULL DEFAULT 0,
  clv integer NOT NULL DEFAULT 0,
  cel integer NOT NULL DEFAULT 0,
  kataster integer NOT NULL DEFAULT 0,
  pec integer NOT NULL DEFAULT 0,
  vym integer NOT NULL DEFAULT 0,
  pkk integer NOT NULL DEFAULT 0,
  drs integer NOT NULL DEFAULT 0,
  zmena varchar(1) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS kn_bp (
  clv integer NOT NULL DEFAULT 0,
  pcs integer NOT NULL DEFAULT 0,
  cib integer NOT NULL DEFAULT 0,
  civ varchar(10) NOT NULL DEFAULT '',
  bnp varchar(1) NOT NULL DEFAULT '',
  vym integer NOT NULL DEFAULT 0,
  pec integer NOT NULL DEFAULT 0,
  kataster integer NOT NULL DEFAULT 0,
  zmena varchar(1) NOT NULL DEFAULT '',
  cit integer NOT NULL DEFAULT 1,
  men integer NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS kn_drp (drp integer PRIMARY KEY, popis varchar(100) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS kn_drs (kod integer PRIMARY KEY, popis varchar(100) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS kn_pkk (id integer PRIMARY KEY, popis varchar(100) NOT NULL DEFAULT '');

-- A taxpayer's ICO (and its form icou) in the cadastre, for a fee type (ks); key tmst.
CREATE TABLE IF NOT EXISTS kataster_ico (
  tmst varchar(20) PRIMARY KEY,
  rodcis integer NOT NULL DEFAULT 0,
  ks varchar(3) NOT NULL DEFAULT '',
  ico numeric(12) NOT NULL DEFAULT 0,
  icou numeric(12) NOT NULL DEFAULT 0,
  vs integer NOT NULL DEFAULT 0,
  stav integer NOT NULL DEFAULT 0
);

-- The taxpayers' fee types (G_DBESKRATKA): rozdel 2 is the property tax.
CREATE TABLE IF NOT EXISTS eskratka (
  rodcis integer NOT NULL DEFAULT 0,
  ks varchar(3) NOT NULL DEFAULT '',
  rozdel integer NOT NULL DEFAULT 0
);

-- The property tax objects of the tax year (the year is part of the name): buildings, land and
-- flats (G_DBBYT); "byt" is the flats table one report names without the year.
CREATE TABLE IF NOT EXISTS stavby2024 (
  rodcis integer NOT NULL DEFAULT 0,
  parcela integer NOT NULL DEFAULT 0,
  popis varchar(100) NOT NULL DEFAULT '',
  cisku varchar(10) NOT NULL DEFAULT '',
  lv integer NOT NULL DEFAULT 0,
  el integer NOT NULL DEFAULT 0,
  p_dan numeric(12,2) NOT NULL DEFAULT 0,
  r15 numeric(12) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS pozemky2024 (
  rodcis integer NOT NULL DEFAULT 0,
  parcela integer NOT NULL DEFAULT 0,
  popis varchar(100) NOT NULL DEFAULT '',
  cisku varchar(10) NOT NULL DEFAULT '',
  lv integer NOT NULL DEFAULT 0,
  el integer NOT NULL DEFAULT 0,
  p_dan numeric(12,2) NOT NULL DEFAULT 0,
  r13 numeric(12) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS byt2024 (
  rodcis integer NOT NULL DEFAULT 0,
  parcela integer NOT NULL DEFAULT 0,
  popis varchar(100) NOT NULL DEFAULT '',
  cisku varchar(10) NOT NULL DEFAULT '',
  lv integer NOT NULL DEFAULT 0,
  el integer NOT NULL DEFAULT 0,
  p_dan numeric(12,2) NOT NULL DEFAULT 0,
  r15a numeric(12) NOT NULL DEFAULT 0,
  cisbytu varchar(10) NOT NULL DEFAULT '',
  supis varchar(10) NOT NULL DEFAULT '',
  druh varchar(20) NOT NULL DEFAULT '',
  priezvisko varchar(100) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS byt (LIKE byt2024);
