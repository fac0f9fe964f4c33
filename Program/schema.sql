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
-- "+" joins texts, as in T-SQL.
DROP OPERATOR IF EXISTS dbo.+ (text, text);
CREATE OPERATOR dbo.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
-- "=" between a text and a whole number compares them as numbers, as T-SQL converts the text.
DROP OPERATOR IF EXISTS dbo.= (text, integer);
CREATE OR REPLACE FUNCTION dbo.text_eq_int(text, integer) RETURNS boolean LANGUAGE sql IMMUTABLE AS
  $$ SELECT $1::numeric = $2 $$;
CREATE OPERATOR dbo.= (LEFTARG = text, RIGHTARG = integer, FUNCTION = dbo.text_eq_int);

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

-- The property tax objects of the tax year (the year is part of the name): buildings, land and
-- flats (G_DBBYT).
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

-- ---------- The e-government portal's filings and e-mail (EmailDLL, Opbk) ----------
-- The code book named by the setting GCISPRISTUP: per year, a format (table) with its payment
-- symbol, the portal form types (typ_ws) filed for it and the service's name.
CREATE TABLE IF NOT EXISTS cispristup (
  a_rok varchar(4) NOT NULL DEFAULT '',
  format varchar(20) NOT NULL DEFAULT '',
  typ_ws varchar(100) NOT NULL DEFAULT '',
  ksymbol varchar(10) NOT NULL DEFAULT '',
  popis varchar(150) NOT NULL DEFAULT ''
);
-- The offices' codes: the post room code (kod_posta) of each; podmienka lists, in brackets, the
-- codes whose clerks the office takes filings for; rozne the years a row holds for.
CREATE TABLE IF NOT EXISTS kody (
  kod varchar(20) NOT NULL DEFAULT '',
  kod_posta varchar(20) NOT NULL DEFAULT '',
  podmienka varchar(250) NOT NULL DEFAULT '',
  rozne varchar(100) NOT NULL DEFAULT ''
);
-- The year's fee types of each taxpayer (ks, and for ks 02 the division rozdel, 2 = property
-- tax); the cadastre's reports name it by the setting G_DBESKRATKA.
CREATE TABLE IF NOT EXISTS e_skratka2024 (
  rodcis integer NOT NULL,
  ks varchar(10) NOT NULL DEFAULT '',
  rozdel integer NOT NULL DEFAULT 0
);
-- A new taxpayer's further data, representative and billing address, as InsEvidPopl inserts them
-- (without column lists; the names tell the form's row each value comes from).
CREATE TABLE IF NOT EXISTS email (
  tmst varchar(20) NOT NULL DEFAULT '',
  email varchar(100) NOT NULL DEFAULT '',
  hodnota11 varchar(100) NOT NULL DEFAULT '',
  hodnota12 varchar(100) NOT NULL DEFAULT '',
  hodnota18 varchar(100) NOT NULL DEFAULT '',
  hodnota13 varchar(100) NOT NULL DEFAULT '',
  hodnota14 varchar(100) NOT NULL DEFAULT '',
  hodnota17 varchar(100) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS zastupca (
  tmst varchar(20) NOT NULL DEFAULT '',
  tmst_popl varchar(20) NOT NULL DEFAULT '',
  zast6 varchar(100) NOT NULL DEFAULT '',
  zast7 varchar(100) NOT NULL DEFAULT '',
  volne1 varchar(100) NOT NULL DEFAULT '',
  volne2 varchar(100) NOT NULL DEFAULT '',
  zast0 varchar(100) NOT NULL DEFAULT '',
  zast1 varchar(100) NOT NULL DEFAULT '',
  nula numeric(10) NOT NULL DEFAULT 0,
  zast3 numeric(10) NOT NULL DEFAULT 0,
  zast4 varchar(100) NOT NULL DEFAULT '',
  zast5 varchar(100) NOT NULL DEFAULT '',
  zast8 varchar(100) NOT NULL DEFAULT '',
  zast9 varchar(100) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS fakt_adresa (
  tmst varchar(20) NOT NULL DEFAULT '',
  rodcis integer NOT NULL,
  ks varchar(10) NOT NULL DEFAULT '',
  nazov varchar(150) NOT NULL DEFAULT '',
  ulica varchar(100) NOT NULL DEFAULT '',
  adresa3 varchar(100) NOT NULL DEFAULT '',
  adresa4 varchar(100) NOT NULL DEFAULT '',
  nula numeric(10) NOT NULL DEFAULT 0,
  id_mcasti integer NOT NULL DEFAULT 0,
  adresa5 varchar(100) NOT NULL DEFAULT ''
);
-- The year's fee rates (for the fee picker).
CREATE TABLE IF NOT EXISTS spravpop_cisel2024 (
  tmst varchar(20) NOT NULL DEFAULT '',
  ks varchar(10) NOT NULL DEFAULT '',
  popis varchar(150) NOT NULL DEFAULT '',
  poplatok numeric(12,2) NOT NULL DEFAULT 0
);
-- The yearly tax tables' filings: the portal's id (id_upvs), its form type and subject, and the
-- date the taxpayer was notified (empty while the filing is not processed).
CREATE TABLE IF NOT EXISTS sub_pes2024 (
  tmst varchar(20) NOT NULL DEFAULT '',
  rodcis integer NOT NULL DEFAULT 0,
  rodcis1 integer NOT NULL DEFAULT 0,
  ks varchar(10) NOT NULL DEFAULT '',
  priezvisko varchar(100) NOT NULL DEFAULT '',
  id_upvs varchar(50) NOT NULL DEFAULT '',
  typ_ws varchar(10) NOT NULL DEFAULT '',
  popis_ws varchar(150) NOT NULL DEFAULT '',
  datumnotifikacie varchar(20) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS sub_autnevyh2024 (LIKE sub_pes2024 INCLUDING DEFAULTS);
CREATE TABLE IF NOT EXISTS sub_autpred2024 (LIKE sub_pes2024 INCLUDING DEFAULTS);
DO $$ DECLARE t text; BEGIN
  FOREACH t IN ARRAY ARRAY['byt2024', 'stavby2024', 'pozemky2024'] LOOP
    EXECUTE format('CREATE TABLE IF NOT EXISTS %I ()', t);
    EXECUTE format('ALTER TABLE %I ADD COLUMN IF NOT EXISTS tmst varchar(20) NOT NULL DEFAULT '''', '
      'ADD COLUMN IF NOT EXISTS rodcis integer NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS pov_rodcis integer NOT NULL DEFAULT 0, '
      'ADD COLUMN IF NOT EXISTS ks varchar(10) NOT NULL DEFAULT '''', ADD COLUMN IF NOT EXISTS priezvisko varchar(100) NOT NULL DEFAULT '''', '
      'ADD COLUMN IF NOT EXISTS id_upvs varchar(50) NOT NULL DEFAULT '''', ADD COLUMN IF NOT EXISTS typ_ws varchar(10) NOT NULL DEFAULT '''', '
      'ADD COLUMN IF NOT EXISTS popis_ws varchar(150) NOT NULL DEFAULT '''', ADD COLUMN IF NOT EXISTS datumnotifikacie varchar(20) NOT NULL DEFAULT ''''', t);
  END LOOP;
END $$;
-- "byt" is the flats table one cadastre report names without the year.
CREATE TABLE IF NOT EXISTS byt (LIKE byt2024);
-- The registry (post room, database G_POSTA_DATABAZA): its records and clerks.
CREATE TABLE IF NOT EXISTS r_zaznam (
  id_zaznam varchar(20) NOT NULL DEFAULT '',
  rok_dennik integer NOT NULL DEFAULT 0,
  evc_zaznam_rok integer NOT NULL DEFAULT 0,
  id_ex_posta varchar(50) NOT NULL DEFAULT '',
  evidovane_dna date,
  evidovane_dna_cas varchar(10) NOT NULL DEFAULT '',
  smer_posty varchar(1) NOT NULL DEFAULT '',
  vec varchar(250) NOT NULL DEFAULT '',
  cislo_konania varchar(50) NOT NULL DEFAULT '',
  druh_posty1 varchar(50) NOT NULL DEFAULT '',
  druh_posty2 varchar(50) NOT NULL DEFAULT '',
  odoslane_popis varchar(150) NOT NULL DEFAULT '',
  odoslane_kto varchar(20) NOT NULL DEFAULT '',
  pridelene_popis varchar(150) NOT NULL DEFAULT '',
  pridelene_komu varchar(50) NOT NULL DEFAULT '',
  vybavuje_kto varchar(50) NOT NULL DEFAULT '',
  druh_media varchar(50) NOT NULL DEFAULT '',
  interna varchar(1) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS r_adresy (
  id_zam varchar(20) NOT NULL DEFAULT '',
  popis_zam varchar(150) NOT NULL DEFAULT ''
);
-- Documents (for the document store's metadata) and the store's own metadata table.
CREATE TABLE IF NOT EXISTS doklady (
  a_rok integer NOT NULL DEFAULT 0,
  tmst varchar(20) NOT NULL DEFAULT '',
  popis varchar(250) NOT NULL DEFAULT '',
  rodcis1 integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS dms_metadata (
  id integer PRIMARY KEY,
  subor_fs varchar(250) NOT NULL DEFAULT '',
  zar_uzivatel varchar(20) NOT NULL DEFAULT ''
);

-- ---------- Printing (TLAC) ----------
-- T-SQL's convert(datetime, text, 103): a dd.mm.yyyy text (with a time after it or not) as a
-- timestamp, 1900-01-01 for an empty one. The SQL classes turn convert(datetime, ...) into it.
CREATE OR REPLACE FUNCTION dbo.convert_datetime(text, integer) RETURNS timestamp LANGUAGE sql IMMUTABLE AS
  $$ SELECT CASE WHEN trim($1) = '' THEN timestamp '1900-01-01' ELSE to_timestamp(trim($1), 'DD.MM.YYYY HH24:MI:SS')::timestamp END $$;
-- The print templates (tlaclib, or tlaclib1 with G_Tlaclib1): the fee types (t_ks, "(2)" a
-- division), the user's code (t_kod; t_popis1 lists in brackets the codes it is hidden from),
-- the year, the format (table) it prints for, the Word file in G_TlacVzor and its copies.
CREATE TABLE IF NOT EXISTS tlaclib (
  tmst varchar(30) PRIMARY KEY,
  t_ks varchar(50) NOT NULL DEFAULT '',
  t_kod varchar(20),
  t_popis varchar(150) NOT NULL DEFAULT '',
  t_popis1 varchar(250) NOT NULL DEFAULT '',
  t_rok varchar(4) NOT NULL DEFAULT '',
  t_format varchar(50) NOT NULL DEFAULT '',
  t_vzor varchar(150) NOT NULL DEFAULT '',
  t_pocetkopii numeric(3)
);
CREATE TABLE IF NOT EXISTS tlaclib1 (LIKE tlaclib INCLUDING ALL);
-- The taxpayers' documents: the assessment (druhdokl "...výmer...") with its date and the date it
-- was delivered (dd.mm.yyyy).
ALTER TABLE doklady ADD COLUMN IF NOT EXISTS rodcis integer NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS ks varchar(10) NOT NULL DEFAULT '', ADD COLUMN IF NOT EXISTS druhdokl varchar(100) NOT NULL DEFAULT '',
  ADD COLUMN IF NOT EXISTS datum varchar(10) NOT NULL DEFAULT '', ADD COLUMN IF NOT EXISTS datdor varchar(10) NOT NULL DEFAULT '';
-- The instalments of a taxpayer's fee in a year: amounts, overpayment carried over, due dates of
-- the 2nd to 4th (dd.mm.yyyy), the sum charged, paid, the payer's order (pov_rodcis) and sumaBSP.
CREATE TABLE IF NOT EXISTS splatky (
  a_rok integer NOT NULL DEFAULT 0,
  rodcis integer NOT NULL DEFAULT 0,
  ks varchar(10) NOT NULL DEFAULT '',
  spl1 numeric(12,2) NOT NULL DEFAULT 0,
  spl2 numeric(12,2) NOT NULL DEFAULT 0,
  spl3 numeric(12,2) NOT NULL DEFAULT 0,
  spl4 numeric(12,2) NOT NULL DEFAULT 0,
  preplatok numeric(12,2) NOT NULL DEFAULT 0,
  datspl2 varchar(10) NOT NULL DEFAULT '',
  datspl3 varchar(10) NOT NULL DEFAULT '',
  datspl4 varchar(10) NOT NULL DEFAULT '',
  suma numeric(12,2) NOT NULL DEFAULT 0,
  uhrady numeric(12,2) NOT NULL DEFAULT 0,
  pov_rodcis integer NOT NULL DEFAULT 1,
  sumabsp numeric(12,2) NOT NULL DEFAULT 0
);
-- The payments (G_DBUHRADY): taxpayer, payment symbol, amount, date paid (dd.mm.yyyy).
CREATE TABLE IF NOT EXISTS uhrady (
  rodcis integer NOT NULL DEFAULT 0,
  kspopl varchar(10) NOT NULL DEFAULT '',
  suma numeric(12,2) NOT NULL DEFAULT 0,
  datuhr varchar(10) NOT NULL DEFAULT ''
);
-- The office's bank accounts for the PAY by square: per payment symbol and division, valid from
-- and to (dd.mm.yyyy, an empty end for no end).
CREATE TABLE IF NOT EXISTS cisbanucet (
  ks varchar(10) NOT NULL DEFAULT '',
  rozdel integer,
  datplatod varchar(10) NOT NULL DEFAULT '',
  datplatdo varchar(10) NOT NULL DEFAULT '',
  iban varchar(34) NOT NULL DEFAULT '',
  bic varchar(11) NOT NULL DEFAULT '',
  konsym varchar(4) NOT NULL DEFAULT ''
);
-- The client (municipality) of each year, and the portal's formats (tables) of each year.
CREATE TABLE IF NOT EXISTS samo (
  rok varchar(4) NOT NULL DEFAULT '',
  zakaznik varchar(100) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS cispristup_opbk (
  a_rok varchar(4) NOT NULL DEFAULT '',
  format varchar(20) NOT NULL DEFAULT ''
);
-- The population register's addresses (database G_EVIDOBYV): town, street, orientation number
-- with its letter, and registry number.
CREATE TABLE IF NOT EXISTS eo_ulica (
  obec varchar(100) NOT NULL DEFAULT '',
  ulica varchar(100) NOT NULL DEFAULT '',
  or_cislo integer NOT NULL DEFAULT 0,
  or_cislo1 varchar(10) NOT NULL DEFAULT '',
  sup_cislo integer NOT NULL DEFAULT 0
);
-- The waste fee of the year: payer (and co-payer), where the bins stand, the category, seats or
-- persons, the bins (Velrifen: "bins/collections"), the fee charged and paid.
CREATE TABLE IF NOT EXISTS odpady2024 (
  rodcis integer NOT NULL DEFAULT 0,
  rodcis1 integer NOT NULL DEFAULT 0,
  ulica varchar(100) NOT NULL DEFAULT '',
  id_ulica integer NOT NULL DEFAULT 0,
  typ_odpad varchar(60) NOT NULL DEFAULT '',
  stolicky integer NOT NULL DEFAULT 0,
  pocet integer NOT NULL DEFAULT 0,
  druhnadoby varchar(20) NOT NULL DEFAULT '',
  p_dan numeric(12,2) NOT NULL DEFAULT 0,
  uhrp_dan numeric(12,2) NOT NULL DEFAULT 0
);
-- The yearly property tax objects' columns the ErasDataPro export reads: the reduction, owner or
-- manager (.T./.F.), the street (and its id) and the area of a flat (r17a); byt follows byt2024.
DO $$ DECLARE t text; BEGIN
  FOREACH t IN ARRAY ARRAY['byt2024', 'byt', 'stavby2024', 'pozemky2024'] LOOP
    EXECUTE format('ALTER TABLE %I ADD COLUMN IF NOT EXISTS druh varchar(20) NOT NULL DEFAULT '''', '
      'ADD COLUMN IF NOT EXISTS perc_znizenie integer NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS vlastnik varchar(3) NOT NULL DEFAULT ''.F.'', '
      'ADD COLUMN IF NOT EXISTS spravca varchar(3) NOT NULL DEFAULT ''.F.'', ADD COLUMN IF NOT EXISTS ulica varchar(100) NOT NULL DEFAULT '''', '
      'ADD COLUMN IF NOT EXISTS supis varchar(10) NOT NULL DEFAULT '''', ADD COLUMN IF NOT EXISTS id_ulica integer NOT NULL DEFAULT 0', t);
  END LOOP;
END $$;
ALTER TABLE byt2024 ADD COLUMN IF NOT EXISTS r17a numeric(12,2) NOT NULL DEFAULT 0;
ALTER TABLE byt ADD COLUMN IF NOT EXISTS r17a numeric(12,2) NOT NULL DEFAULT 0;
-- The portal's registers of the year that the ÚPVS status table reads (public space, fishing),
-- and the dates of a filing, its receipt and notification.
CREATE TABLE IF NOT EXISTS verej2024 (LIKE sub_pes2024 INCLUDING DEFAULTS);
CREATE TABLE IF NOT EXISTS rybarsky2024 (LIKE sub_pes2024 INCLUDING DEFAULTS);
DO $$ DECLARE t text; BEGIN
  FOREACH t IN ARRAY ARRAY['sub_pes2024', 'sub_autnevyh2024', 'sub_autpred2024', 'verej2024', 'rybarsky2024', 'byt2024', 'byt', 'stavby2024', 'pozemky2024'] LOOP
    EXECUTE format('ALTER TABLE %I ADD COLUMN IF NOT EXISTS datumpodania varchar(10) NOT NULL DEFAULT '''', '
      'ADD COLUMN IF NOT EXISTS caspodania varchar(8) NOT NULL DEFAULT '''', ADD COLUMN IF NOT EXISTS datumprevzatia varchar(10) NOT NULL DEFAULT ''''', t);
  END LOOP;
END $$;
