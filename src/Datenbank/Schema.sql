-- Schema of the print backend's tables, in SQL that SQL Server and SQLite both take.
-- sqlite3 FILE < Schema.sql makes a database for the SQL Server stand-in.

-- Print jobs and their label rows
CREATE TABLE djob (
    djob_mandant int NOT NULL,
    djob_jobnr int NOT NULL,
    djob_art tinyint,
    djob_typ tinyint,
    djob_userid varchar(20),
    djob_editor int,
    djob_datum datetime,
    djob_drdatum datetime,
    djob_status tinyint,
    djob_druck_typ tinyint,
    djob_ettyp varchar(40),
    djob_printername varchar(100),
    PRIMARY KEY (djob_mandant, djob_jobnr)
);

CREATE TABLE deti (
    deti_mandant int NOT NULL,
    deti_jobnr int NOT NULL,
    deti_key_agru int NOT NULL,
    deti_key_aaus tinyint NOT NULL,
    deti_key_fili int NOT NULL,
    deti_pos_ref tinyint NOT NULL,
    deti_key_kund int,
    deti_status tinyint,
    deti_buchart tinyint,
    deti_aktion varchar(10),
    deti_vk_ab datetime,
    deti_menge int,
    deti_vk_akt decimal(12,2),
    deti_mond decimal(12,2),
    deti_soll decimal(12,2),
    deti_redu decimal(12,2),
    deti_anlagedatum datetime,
    deti_editdat datetime,
    deti_ek_brutto decimal(12,2),
    deti_ek_netto decimal(12,2),
    PRIMARY KEY (deti_mandant, deti_jobnr, deti_key_agru, deti_key_aaus, deti_key_fili, deti_pos_ref)
);

-- Print orders for the print server of a computer, with their label (daee) and delivery-note (dale) settings
CREATE TABLE dauf (
    dauf_mandant int NOT NULL,
    dauf_key_dauf int NOT NULL,
    dauf_key_dsvr int,
    dauf_jobnr int,
    dauf_anlagedatum datetime,
    dauf_status tinyint,
    dauf_fehler varchar(255),
    dauf_direktdruck bit,
    dauf_editor int,
    dauf_editdat datetime,
    PRIMARY KEY (dauf_mandant, dauf_key_dauf)
);

CREATE TABLE daee (
    daee_mandant int NOT NULL,
    daee_key_dauf int NOT NULL,
    daee_sortierung varchar(255),
    daee_start_etikett tinyint,
    daee_editor int,
    daee_editdat datetime,
    PRIMARY KEY (daee_mandant, daee_key_dauf)
);

CREATE TABLE dale (
    dale_mandant int NOT NULL,
    dale_key_dauf int NOT NULL,
    dale_sortierung tinyint,
    dale_kopie bit,
    dale_seitenumbruch bit,
    dale_editor int,
    dale_editdat datetime,
    PRIMARY KEY (dale_mandant, dale_key_dauf)
);

-- Layouts registered per computer (dsvr) and the variables each uses (dsvb)
CREATE TABLE dsvr (
    dsvr_mandant int NOT NULL,
    dsvr_key_dsvr int NOT NULL,
    dsvr_rechnername varchar(64),
    dsvr_reportname varchar(100),
    dsvr_drucker varchar(100),
    dsvr_typ tinyint,
    PRIMARY KEY (dsvr_mandant, dsvr_key_dsvr)
);

CREATE TABLE dsvb (
    dsvb_mandant int NOT NULL,
    dsvb_key_dsvr int NOT NULL,
    dsvb_variable varchar(100) NOT NULL,
    PRIMARY KEY (dsvb_mandant, dsvb_key_dsvr, dsvb_variable)
);

-- Options, last keys given out, label types (etty) and those of the label designer SEPP (sepp)
CREATE TABLE opti (
    opti_mandant int NOT NULL,
    opti_key int NOT NULL,
    opti_wert varchar(255),
    PRIMARY KEY (opti_mandant, opti_key)
);

CREATE TABLE schl (
    schl_mandant int NOT NULL,
    schl_tabelle varchar(30) NOT NULL,
    schl_letzter int,
    PRIMARY KEY (schl_mandant, schl_tabelle)
);

CREATE TABLE etty (
    etty_mandant int NOT NULL,
    etty_ettyp varchar(40) NOT NULL,
    PRIMARY KEY (etty_mandant, etty_ettyp)
);

CREATE TABLE sepp (
    sepp_ettyp varchar(40) NOT NULL PRIMARY KEY
);

-- Customers and their addresses
CREATE TABLE kund (
    kund_mandant int NOT NULL,
    kund_key_kund int NOT NULL,
    kund_kund int,
    PRIMARY KEY (kund_mandant, kund_key_kund)
);

CREATE TABLE adre (
    adre_mandant int NOT NULL,
    adre_key_kund int NOT NULL,
    adre_ansart tinyint NOT NULL,
    adre_name1 varchar(60),
    adre_firma varchar(60),
    adre_ort varchar(60),
    PRIMARY KEY (adre_mandant, adre_key_kund, adre_ansart)
);

-- Articles (agru), their variants (aaus), sizes of a size range (grps), branches, suppliers, clients
CREATE TABLE agru (
    agru_mandant int NOT NULL,
    agru_key_agru int NOT NULL,
    agru_anr varchar(20),
    agru_libez varchar(60),
    agru_wgr varchar(10),
    agru_saison varchar(10),
    agru_trmk varchar(20),
    agru_model varchar(30),
    agru_gg int,
    agru_key_lief int,
    PRIMARY KEY (agru_mandant, agru_key_agru)
);

CREATE TABLE aaus (
    aaus_mandant int NOT NULL,
    aaus_key_agru int NOT NULL,
    aaus_key_aaus tinyint NOT NULL,
    aaus_lianr varchar(30),
    aaus_farbe varchar(20),
    aaus_weite varchar(10),
    aaus_lagerplatz varchar(20),
    aaus_kontrnr int,
    aaus_bild_name varchar(255),
    PRIMARY KEY (aaus_mandant, aaus_key_agru, aaus_key_aaus)
);

CREATE TABLE grps (
    grps_mandant int NOT NULL,
    grps_gg int NOT NULL,
    grps_pos_ref tinyint NOT NULL,
    grps_druck varchar(10),
    PRIMARY KEY (grps_mandant, grps_gg, grps_pos_ref)
);

CREATE TABLE fili (
    fili_mandant int NOT NULL,
    fili_key_fili int NOT NULL,
    fili_fili int,
    fili_kurz varchar(20),
    PRIMARY KEY (fili_mandant, fili_key_fili)
);

CREATE TABLE lief (
    lief_mandant int NOT NULL,
    lief_key_lief int NOT NULL,
    lief_lief varchar(10),
    lief_kurz varchar(20),
    lief_vedes_nr varchar(20),
    PRIMARY KEY (lief_mandant, lief_key_lief)
);

CREATE TABLE mand (
    mand_mandant int NOT NULL PRIMARY KEY,
    mand_kurz varchar(20),
    mand_waer varchar(3)
);

-- Further article data (JART) and the texts of key values (domain), read by the ART fields of a layout
CREATE TABLE JART (
    jart_mandant int NOT NULL,
    jart_key_agru int NOT NULL,
    jart_zusatztext varchar(255),
    jart_pflege varchar(255),
    jart_material varchar(10),
    PRIMARY KEY (jart_mandant, jart_key_agru)
);

CREATE TABLE domain (
    domain_mandant int NOT NULL,
    domain_typ varchar(10) NOT NULL,
    domain_wert varchar(10) NOT NULL,
    domain_text varchar(100),
    PRIMARY KEY (domain_mandant, domain_typ, domain_wert)
);

-- Delivery notes (lsbk) and their positions (lsbp), the bookings they come from (bkor), users (benu)
CREATE TABLE lsbk (
    lsbk_mandant int NOT NULL,
    lsbk_key_lsbk int NOT NULL,
    lsbk_djobnr int,
    lsbk_editor int,
    PRIMARY KEY (lsbk_mandant, lsbk_key_lsbk)
);

CREATE TABLE lsbp (
    lsbp_mandant int NOT NULL,
    lsbp_key_lsbk int NOT NULL,
    lsbp_key_agru int NOT NULL,
    lsbp_key_aaus tinyint NOT NULL,
    lsbp_pos_ref tinyint NOT NULL,
    lsbp_ls_artikel varchar(20) NOT NULL,
    lsbp_key_fili_an int NOT NULL,
    lsbp_key_fili_von int NOT NULL,
    lsbp_bkor_nummer int NOT NULL,
    lsbp_menge int,
    lsbp_menge_offen int
);

CREATE TABLE bkor (
    bkor_mandant int NOT NULL,
    bkor_nummer int NOT NULL,
    bkor_budat datetime,
    bkor_vk_soll_charge_brutto decimal(12,2),
    bkor_vk_akt_brutto decimal(12,2),
    PRIMARY KEY (bkor_mandant, bkor_nummer)
);

CREATE TABLE benu (
    benu_userid int NOT NULL PRIMARY KEY,
    benu_login varchar(30)
);
