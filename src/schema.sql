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
