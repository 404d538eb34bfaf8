-- Exchange rates
CREATE SCHEMA IF NOT EXISTS dbo;

-- Currencies whose rates the rates job updates.
CREATE TABLE dbo.CURRENCIES (
	symbol varchar(5) PRIMARY KEY
);

-- The base currency that the rates are quoted in (one row).
CREATE TABLE dbo.BASE_CURRENCY (
	symbol varchar(5) NOT NULL REFERENCES dbo.CURRENCIES (symbol)
);

-- One rate of a currency on a day under a course number.
CREATE TABLE dbo.EXCHANGE_RATES (
	symbol varchar(5) NOT NULL REFERENCES dbo.CURRENCIES (symbol),
	rate_date date NOT NULL,
	course_number integer NOT NULL,
	value numeric(7, 4) NOT NULL,
	multipler numeric(5, 0) NOT NULL,
	source varchar(255) NOT NULL,
	PRIMARY KEY (symbol, rate_date, course_number)
);

INSERT INTO dbo.CURRENCIES (symbol) VALUES ('PLN'), ('EUR'), ('USD'), ('CHF'), ('GBP'), ('JPY'), ('HUF');
INSERT INTO dbo.BASE_CURRENCY (symbol) VALUES ('PLN');

-- Stores a rate; a rate already stored for that currency, day and course number is replaced.
CREATE FUNCTION dbo.XLSetExchangeRate(p_symbol varchar, p_date timestamp, p_value numeric, p_multipler numeric, p_course_number integer, p_source varchar)
RETURNS void LANGUAGE sql AS $$
	INSERT INTO dbo.EXCHANGE_RATES (symbol, rate_date, course_number, value, multipler, source)
	VALUES (p_symbol, p_date::date, p_course_number, p_value, p_multipler, p_source)
	ON CONFLICT (symbol, rate_date, course_number)
	DO UPDATE SET value = EXCLUDED.value, multipler = EXCLUDED.multipler, source = EXCLUDED.source;
$$;

-- VAT status
CREATE SCHEMA IF NOT EXISTS CDN;
CREATE SCHEMA IF NOT EXISTS CALREBEX;

-- Modules that the library downloads; SaveAssembly only updates a row, so each module's row is
-- here beforehand: DAB_Nazwa holds its version, DAB_Dane its bytes.
CREATE TABLE CDN.DaneBinarne (
	DAB_TypId integer NOT NULL,
	DAB_Kod varchar(255) NOT NULL,
	DAB_Nazwa varchar(255),
	DAB_Dane bytea NOT NULL DEFAULT '',
	DAB_Opt integer NOT NULL DEFAULT -1,
	DAB_OptKod integer NOT NULL DEFAULT -1,
	PRIMARY KEY (DAB_TypId, DAB_Kod)
);
INSERT INTO CDN.DaneBinarne (DAB_TypId, DAB_Kod) VALUES (-2, '01_Cloud/LORDAVEL.Internet.WS.VATStatus');

CREATE TABLE CALREBEX.Ustawienia (
	Opcja varchar(64) PRIMARY KEY,
	Wartosc varchar(255)
);
INSERT INTO CALREBEX.Ustawienia (Opcja, Wartosc) VALUES ('VER_BZ', '2024.1.0');
