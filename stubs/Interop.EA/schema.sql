-- Stand-in for the modelling tool's automation API: the model tables it keeps in its SQLite file.
-- Table and column names follow the tool's own; only the columns the stand-in's members and the
-- add-ins' SQL use are present.
CREATE TABLE IF NOT EXISTS t_package (
  Package_ID INTEGER PRIMARY KEY AUTOINCREMENT,
  Name TEXT,
  Parent_ID INTEGER DEFAULT 0,
  Notes TEXT,
  Version TEXT,
  TreePos INTEGER DEFAULT 0,
  PackageFlags TEXT,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_object (
  Object_ID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_Type TEXT,
  Name TEXT,
  Alias TEXT,
  Note TEXT,
  Package_ID INTEGER DEFAULT 0,
  Stereotype TEXT,
  ParentID INTEGER DEFAULT 0,
  NType INTEGER DEFAULT 0,
  GenType TEXT,
  PDATA1 TEXT,
  PDATA5 TEXT,
  Version TEXT,
  Status TEXT,
  Author TEXT,
  Phase TEXT,
  Complexity TEXT,
  Scope TEXT,
  -- The stand-in's own columns for Element.Difficulty and Element.Priority.
  Difficulty TEXT,
  Priority TEXT,
  -- The stand-in's own column for the element's linked document.
  LinkedDocument TEXT,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_diagram (
  Diagram_ID INTEGER PRIMARY KEY AUTOINCREMENT,
  Package_ID INTEGER DEFAULT 0,
  ParentID INTEGER DEFAULT 0,
  Diagram_Type TEXT,
  Name TEXT,
  ShowDetails INTEGER DEFAULT 0,
  StyleEx TEXT,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_diagramobjects (
  Instance_ID INTEGER PRIMARY KEY AUTOINCREMENT,
  Diagram_ID INTEGER DEFAULT 0,
  Object_ID INTEGER DEFAULT 0,
  RectTop INTEGER DEFAULT 0,
  RectLeft INTEGER DEFAULT 0,
  RectRight INTEGER DEFAULT 0,
  RectBottom INTEGER DEFAULT 0,
  Sequence INTEGER DEFAULT 0,
  ObjectStyle TEXT);

CREATE TABLE IF NOT EXISTS t_diagramlinks (
  Instance_ID INTEGER PRIMARY KEY AUTOINCREMENT,
  DiagramID INTEGER DEFAULT 0,
  ConnectorID INTEGER DEFAULT 0,
  Geometry TEXT,
  Style TEXT,
  Hidden INTEGER DEFAULT 0,
  Path TEXT);

CREATE TABLE IF NOT EXISTS t_connector (
  Connector_ID INTEGER PRIMARY KEY AUTOINCREMENT,
  Name TEXT,
  Direction TEXT,
  Connector_Type TEXT,
  Stereotype TEXT,
  Start_Object_ID INTEGER DEFAULT 0,
  End_Object_ID INTEGER DEFAULT 0,
  RouteStyle INTEGER DEFAULT 0,
  SourceCard TEXT,
  DestCard TEXT,
  SourceRole TEXT,
  DestRole TEXT,
  SourceStereotype TEXT,
  DestStereotype TEXT,
  Alias TEXT,
  Notes TEXT,
  StyleEx TEXT,
  SourceAlias TEXT,
  SourceRoleNote TEXT,
  SourceRoleType TEXT,
  SourceAccess TEXT,
  SourceIsNavigable TEXT,
  SourceConstraint TEXT,
  SourceQualifier TEXT,
  SourceChangeable TEXT,
  SourceContainment TEXT,
  SourceIsAggregate INTEGER DEFAULT 0,
  SourceIsOrdered INTEGER DEFAULT 0,
  SourceAllowDuplicates INTEGER DEFAULT 0,
  SourceDerived INTEGER DEFAULT 0,
  SourceDerivedUnion INTEGER DEFAULT 0,
  SourceOwned INTEGER DEFAULT 0,
  DestAlias TEXT,
  DestRoleNote TEXT,
  DestRoleType TEXT,
  DestAccess TEXT,
  DestIsNavigable TEXT,
  DestConstraint TEXT,
  DestQualifier TEXT,
  DestChangeable TEXT,
  DestContainment TEXT,
  DestIsAggregate INTEGER DEFAULT 0,
  DestIsOrdered INTEGER DEFAULT 0,
  DestAllowDuplicates INTEGER DEFAULT 0,
  DestDerived INTEGER DEFAULT 0,
  DestDerivedUnion INTEGER DEFAULT 0,
  DestOwned INTEGER DEFAULT 0,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_connectortag (
  PropertyID INTEGER PRIMARY KEY AUTOINCREMENT,
  ElementID INTEGER DEFAULT 0,
  Property TEXT,
  VALUE TEXT,
  NOTES TEXT);

CREATE TABLE IF NOT EXISTS t_attribute (
  ID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_ID INTEGER DEFAULT 0,
  Name TEXT,
  Scope TEXT,
  Type TEXT,
  Pos INTEGER DEFAULT 0,
  IsOrdered INTEGER DEFAULT 0,
  IsCollection INTEGER DEFAULT 0,
  Notes TEXT,
  Style TEXT,
  Containment TEXT,
  IsStatic INTEGER DEFAULT 0,
  Const INTEGER DEFAULT 0,
  Stereotype TEXT,
  -- The tool's column "Default", renamed: the stand-in's SQL does not quote names.
  DefaultValue TEXT,
  StyleEx TEXT,
  Length TEXT,
  IsID INTEGER DEFAULT 0,
  Derived INTEGER DEFAULT 0,
  Container TEXT,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_operation (
  OperationID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_ID INTEGER DEFAULT 0,
  Name TEXT,
  Scope TEXT,
  Type TEXT,
  Pos INTEGER DEFAULT 0,
  Notes TEXT,
  Style TEXT,
  IsStatic INTEGER DEFAULT 0,
  Abstract INTEGER DEFAULT 0,
  Stereotype TEXT,
  Pure INTEGER DEFAULT 0,
  Const INTEGER DEFAULT 0,
  IsQuery INTEGER DEFAULT 0,
  ReturnArray INTEGER DEFAULT 0,
  Concurrency INTEGER DEFAULT 0,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_objectproperties (
  PropertyID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_ID INTEGER DEFAULT 0,
  Property TEXT,
  Value TEXT,
  Notes TEXT,
  ea_guid TEXT);

-- An operation's parameters; ParamID is the stand-in's own key.
CREATE TABLE IF NOT EXISTS t_operationparams (
  ParamID INTEGER PRIMARY KEY AUTOINCREMENT,
  OperationID INTEGER DEFAULT 0,
  Name TEXT,
  Type TEXT,
  Pos INTEGER DEFAULT 0,
  Notes TEXT,
  Style TEXT,
  DefaultValue TEXT,
  Kind TEXT,
  Const INTEGER DEFAULT 0,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_attributetag (
  PropertyID INTEGER PRIMARY KEY AUTOINCREMENT,
  ElementID INTEGER DEFAULT 0,
  Property TEXT,
  VALUE TEXT,
  NOTES TEXT,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_operationtag (
  PropertyID INTEGER PRIMARY KEY AUTOINCREMENT,
  ElementID INTEGER DEFAULT 0,
  Property TEXT,
  VALUE TEXT,
  NOTES TEXT,
  ea_guid TEXT);

-- Settings of the model; the auto-numbering of element types is kept here with Description
-- 'Autocount' (TRX = the element type, Notes = "active=1;prefix=…;suffix=…;counter=…;…").
CREATE TABLE IF NOT EXISTS t_trxtypes (
  ID INTEGER PRIMARY KEY AUTOINCREMENT,
  Description TEXT,
  Notes TEXT,
  Style TEXT,
  TRX TEXT,
  TRX_ID INTEGER DEFAULT 0);

-- Tagged-value types: Notes holds the type's detail ("Type=Memo;" …).
CREATE TABLE IF NOT EXISTS t_propertytypes (
  PropertyID INTEGER PRIMARY KEY AUTOINCREMENT,
  Property TEXT,
  Description TEXT,
  Notes TEXT);

-- The stand-in's own table for an element's template parameters.
CREATE TABLE IF NOT EXISTS t_templateparameter (
  ParameterID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_ID INTEGER DEFAULT 0,
  Name TEXT,
  Type TEXT,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_stereotypes (
  Stereotype TEXT,
  AppliesTo TEXT,
  Description TEXT);

-- A diagram's swimlanes: Name 'Swimlanes', Type 'diagram properties', Client = the diagram's GUID.
CREATE TABLE IF NOT EXISTS t_xref (
  XrefID TEXT PRIMARY KEY,
  Name TEXT,
  Type TEXT,
  Client TEXT,
  Description TEXT);

-- What a document import writes besides elements; the ID columns are the stand-in's own keys.
CREATE TABLE IF NOT EXISTS t_objecttests (
  TestID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_ID INTEGER DEFAULT 0,
  Test TEXT,
  TestClass INTEGER DEFAULT 1,
  TestType TEXT,
  Notes TEXT,
  Status TEXT,
  RunBy TEXT,
  CheckedBy TEXT,
  DateRun TEXT,
  InputData TEXT,
  AcceptanceCriteria TEXT,
  TestResults TEXT);

CREATE TABLE IF NOT EXISTS t_objectscenarios (
  ScenarioID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_ID INTEGER DEFAULT 0,
  Scenario TEXT,
  ScenarioType TEXT,
  Notes TEXT,
  XMLContent TEXT,
  ea_guid TEXT);

CREATE TABLE IF NOT EXISTS t_objectconstraint (
  ConstraintID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_ID INTEGER DEFAULT 0,
  ConstraintName TEXT,
  ConstraintType TEXT,
  Notes TEXT,
  Status TEXT);

CREATE TABLE IF NOT EXISTS t_objectresource (
  ResourceID INTEGER PRIMARY KEY AUTOINCREMENT,
  Object_ID INTEGER DEFAULT 0,
  ResourceName TEXT,
  Role TEXT,
  Notes TEXT);

CREATE TABLE IF NOT EXISTS t_glossary (
  GlossaryID INTEGER PRIMARY KEY AUTOINCREMENT,
  Term TEXT,
  Type TEXT,
  Meaning TEXT);

CREATE TABLE IF NOT EXISTS t_connectorconstraint (
  ConstraintID INTEGER PRIMARY KEY AUTOINCREMENT,
  ConnectorID INTEGER DEFAULT 0,
  ConstraintName TEXT,
  ConstraintType TEXT,
  Notes TEXT);

-- Tagged values of parameters: ElementID is the parameter's GUID.
CREATE TABLE IF NOT EXISTS t_taggedvalue (
  TagID INTEGER PRIMARY KEY AUTOINCREMENT,
  ElementID TEXT,
  BaseClass TEXT,
  TagName TEXT,
  TagValue TEXT,
  ea_guid TEXT);

-- the project's own settings (the PowerPoint add-in reads ProjectGUID)
CREATE TABLE IF NOT EXISTS usys_system (
  Property TEXT PRIMARY KEY,
  Value TEXT);
