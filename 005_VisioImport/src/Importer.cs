/*
 * Imports Visio pages into the EA package m_Package. ImportDiagram makes one EA diagram for the
 * page it is given and sorts the page's shapes into nodes, connectors and connectors glued to
 * connectors. It then runs CreateElement on the nodes, largest first, before CreateConnector,
 * CreateSpecificConnector and a note-link pass. Elements must come first because those later
 * passes resolve ends through m_ShapeNameToEAID and m_ShapeRects, which CreateElement and
 * CreateDiagramObject fill. Name searches report matches through the ObjectGuid and ObjectID
 * fields, so callers reset them around each search. ImportDocumentXMI separately imports an XMI
 * export produced by a Visio add-on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using EA;
using Microsoft.Office.Interop.Visio;
using Attribute = EA.Attribute;
using Visio = Microsoft.Office.Interop.Visio;

namespace VisioImport
{
    /// <summary>
    /// Per-page state lives in the fields at the end of the class. ImportDiagram and its helpers
    /// read m_Package, m_ImportForm, m_VisioTemplate and m_CurrentDocReport without null checks, so
    /// they must be assigned before the first import; otherwise the failure ends in ImportDiagram's
    /// catch and the page yields null.
    /// </summary>
    internal class Importer
    {
        public Importer(ProgressBar pb)
        {
        }

        /// <summary>
        /// Creates one EA diagram for VisioPage and returns it, or null when any step outside the
        /// per-shape handlers throws. Elements and connectors added before such a failure stay in
        /// the repository. Progres is the number of progress-bar units this page may use, and
        /// curVal is the bar value it starts from. The passes run in a fixed order: classify
        /// shapes, create elements largest first, connectors, connectors attached to connectors,
        /// signal connectors, note links, and finally move the diagram to the busiest package.
        /// </summary>
        public Diagram ImportDiagram(Page VisioPage, Document VisioDocument, string ParentName, ProgressBar PGBAR, double Progres, double curVal)
        {
            Shape loopShape = null;
            int i;
            Diagram diag;
            double bottom;
            double top;
            double left;
            double right;
            double t;
            double psw;
            double PW;
            Shape[] diagramNodes, diagramConnectors, connectorsConnectors;
            ProcessShapeType curType;
            Dictionary<Shape, double> nodes;
            Diagram importedDiagram = null;
            try
            {
                {
                    // Resets the per-page tables, so shape names from an earlier page can never
                    // resolve to this page's elements; m_ShapeRects is cleared further down, just
                    // before element creation.
                    m_CurrentDocReport.AddDrawing(VisioPage.Name);
                    m_DiagramSwimlanePositions = new int[0];
                    m_ShapeNameToEAID = new Dictionary<string, int>();
                    Array.Resize(ref m_EAEmbededElements, 0);
                }

                Progress("\tImporting diagram : " + VisioPage.Name);
                // Page height in internal units. TranslatePointY needs it to flip the vertical
                // axis, so it must be read before any element is placed.
                m_PageHeight = VisioPage.PageSheet["PageHeight"].ResultIU;
                // The diagram type comes from the default map entry for the current template. A
                // template missing from m_defaultTypeMap throws here, and the page ends in the
                // catch with no diagram.
                diag = (Diagram)m_Package.Diagrams.AddNew(VisioPage.Name, m_ImportForm.m_defaultTypeMap[m_VisioTemplate].sDefaultDiagram);
                diag.Update();

                // CreateElement fills both arrays: the first counts reused elements per owning
                // package, and the second collects newly created elements. The end of this method
                // uses them to move the diagram.
                Array.Resize(ref m_PackagesDiagramElementsCount, 0);
                m_DiagramsNonUMLElements = new Element[0];

                diagramNodes = new Shape[0];
                diagramConnectors = new Shape[0];
                connectorsConnectors = new Shape[0];

                // The shapes are copied into a list so that members of ungrouped groups can be
                // appended while the index loop runs. Count is read again on every pass, so
                // appended members are classified too, and nested unlocked groups are ungrouped in
                // turn.
                List<Shape> pageShapes = VisioPage.Shapes.Cast<Shape>().ToList();
                for (int shapeInd = 0; shapeInd < pageShapes.Count; shapeInd++)
                {
                    Shape shape = pageShapes[shapeInd];
                    // Only groups without a master whose LockGroup cell exists and is zero are
                    // broken up. Locked groups and master instances stay whole and are treated as
                    // a single shape.
                    if (shape.Type == (int)VisShapeTypes.visTypeGroup && shape.Master == null)
                    {
                        if (shape.get_CellExistsU("LockGroup", 1) != 0)
                        {
                            if (shape["LockGroup"].ResultIU == 0)
                            {
                                // Member IDs are taken before Ungroup because the group and its
                                // Shapes collection are gone afterwards, so the members are
                                // fetched again by ID from the page. The continue skips
                                // classifying the dissolved group itself.
                                List<int> memberIds = shape.Shapes.Cast<Shape>().Select(member => member.ID).ToList();
                                shape.Ungroup();
                                pageShapes.AddRange(memberIds.Select(memberId => VisioPage.Shapes.get_ItemFromID(memberId)).ToList());
                                continue;
                            }
                        }
                    }

                    // Only plain shapes and groups are classified; every other shape type matches
                    // no case and is not imported.
                    switch ((VisShapeTypes)shape.Type)
                    {
                        case VisShapeTypes.visTypeShape:
                        case VisShapeTypes.visTypeGroup:
                            // Object callouts go into both lists. The node pass creates an element
                            // for them, and the connector pass later links that element to the
                            // shape the callout points at.
                            if (shape.NameU == "Object callout")
                            {
                                Array.Resize(ref diagramNodes, diagramNodes.Length + 1);
                                diagramNodes[diagramNodes.Length - 1] = shape;
                                Array.Resize(ref diagramConnectors, diagramConnectors.Length + 1);
                                diagramConnectors[diagramConnectors.Length - 1] = shape;
                            }
                            else
                            {
                                // GetProcessShapeType returns stUnidentified when classification
                                // throws. That value matches none of the branches, so such a shape
                                // is left out once the exception has been logged.
                                curType = GetProcessShapeType(shape, VisioPage);
                                var str = shape.ID;
                                if (curType == ProcessShapeType.stElement)
                                {
                                    Array.Resize(ref diagramNodes, diagramNodes.Length + 1);
                                    diagramNodes[diagramNodes.Length - 1] = shape;
                                }
                                else if (curType == ProcessShapeType.stConnector)
                                {
                                    Array.Resize(ref diagramConnectors, diagramConnectors.Length + 1);
                                    diagramConnectors[diagramConnectors.Length - 1] = shape;
                                }
                                else if (curType == ProcessShapeType.stConnectorsConnector)
                                {
                                    Array.Resize(ref connectorsConnectors, connectorsConnectors.Length + 1);
                                    connectorsConnectors[connectorsConnectors.Length - 1] = shape;
                                }
                            }

                            break;
                    }
                }

                // Nodes are keyed by shape, with the area of their upright bounding box as value.
                // A lane of 4 by 3 (area 12) sorts before a box of 1 by 0.5 (area 0.5), so larger
                // shapes such as containers and lanes are created first and are already in
                // m_ShapeNameToEAID when CreateElement looks up the parents of smaller shapes.
                nodes = new Dictionary<Shape, double>();
                foreach (Shape shape in diagramNodes)
                {
                    shape.BoundingBox((short)VisBoundingBoxArgs.visBBoxUprightWH, out left, out bottom, out right, out top);
                    var area = (right - left) * (top - bottom);
                    nodes.Add(shape, area);
                }

                // OrderByDescending is stable, so shapes of equal area keep their page order.
                var orderedNodes = nodes.OrderByDescending(pair => pair.Value);
                diagramNodes = new Shape[0];
                foreach (var node in orderedNodes)
                {
                    Array.Resize(ref diagramNodes, diagramNodes.Length + 1);
                    diagramNodes[diagramNodes.Length - 1] = node.Key;
                }

                Array.Resize(ref m_ShapeRects, 0);
                // Sequence numbers start high and fall by one per node, so the largest shape gets
                // the highest Sequence value on its diagram object.
                int id = 999999;
                PGBAR.Value = (int)curVal;
                // Progres is shared evenly over nodes and connectors. Progres 200 with 6 nodes and
                // 4 connectors gives a step of 20: starting at curVal 100, the nodes move the bar
                // to 120, 140 and on up to 220, and the connectors continue to 300. With no nodes
                // and no connectors the division yields a non-finite double rather than an
                // exception, and no loop runs.
                psw = Progres / (diagramNodes.Length + diagramConnectors.Length);
                PW = psw;
                foreach (Shape shape in diagramNodes)
                {
                    // The bar only receives values below 1000; larger values leave it unchanged.
                    t = psw + curVal;
                    if (t < 1000)
                        PGBAR.Value = (int)t;
                    psw = psw + PW;

                    CreateElement(diag, VisioPage, shape, VisioDocument.Colors, id);
                    id--;
                }

                // The connector pass starts from whatever value the node pass reached and uses the
                // same per-shape step, so both passes together advance the bar by about Progres.
                curVal = PGBAR.Value;
                psw = Progres / (diagramNodes.Length + diagramConnectors.Length);
                PW = psw;
                // Plain connectors are created only after all nodes, because CreateConnector
                // resolves both ends through the m_ShapeNameToEAID entries written by
                // CreateElement.
                foreach (Shape shape in diagramConnectors)
                {
                    t = psw + curVal;
                    if (t < 1000)
                        PGBAR.Value = (int)t;

                    psw = psw + PW;
                    CreateConnector(diag, shape, VisioPage.Shapes);
                }

                // Connectors whose end is glued to another connector run last, so the connector
                // they attach to has already been registered in m_ShapeNameToEAID by the previous
                // pass. They do not advance the progress bar.
                foreach (Shape shape in connectorsConnectors)
                {
                    CreateConnector(diag, shape, VisioPage.Shapes);
                }

                // Signal shapes are handled after every element exists. CreateSpecificConnector
                // indexes m_ShapeNameToEAID directly for both ends, and a missing key would throw.
                foreach (Shape shape in diagramNodes)
                {
                    CreateSpecificConnector(diag, shape, VisioDocument, VisioPage);
                }

                var xDiag = m_ImportForm.m_Repository.GetDiagramByID(diag.DiagramID);

                // Create Note's Links
                string NoteText = "", ElementName = "";
                int NoteId = 0, ConnectId = 0;
                // Note links. For each page shape whose universal name contains Note or
                // Constraint, the record that CreateDiagramObject stored for it in m_ShapeRects is
                // found by shape ID and EA type. Shapes that never got a diagram object have no
                // record and get no links.
                foreach (Shape shape in VisioPage.Shapes)
                {
                    if (shape.NameU.Contains("Note") || shape.NameU.Contains("Constraint"))
                    {
                        for (int shapeRectsInd = 0; shapeRectsInd < m_ShapeRects.Length; shapeRectsInd++)
                        {
                            if (m_ShapeRects[shapeRectsInd].EAType == "Note" ||
                                m_ShapeRects[shapeRectsInd].EAType == "Constraint")
                            {
                                if (shape.ID == m_ShapeRects[shapeRectsInd].ShapeID)
                                {
                                    try
                                    {
                                        // A one-dimensional note is treated as attached at both
                                        // ends; its begin and end formulas name the shapes it is
                                        // glued to.
                                        if (IsConnector(shape))
                                        {
                                            var fromPos = shape["BeginX"].FormulaU;
                                            var toPos = shape["EndX"].FormulaU;
                                            var startObj = fromPos.Split(',');
                                            // The shape name is the text between the first comma
                                            // and the following '!', so a formula such as
                                            // PNT(Sheet.5!A,Sheet.5!B) yields Sheet.5. An unglued
                                            // end has a formula with no comma, so the index throws
                                            // and the catch below skips this note.
                                            var startObj2 = startObj[1].Split('!');
                                            var startObj1 = startObj2[0].ToString();
                                            var eaObject = VisioPage.Shapes[startObj1];
                                            var peaname = GetName(eaObject);
                                            var endObj = toPos.Split(',');
                                            var endObj2 = endObj[1].Split('!');
                                            var endObj1 = endObj2[0].ToString();
                                            var eaObject1 = VisioPage.Shapes[endObj1];
                                            var ceaName = GetName(eaObject1);
                                            // The note's own EA ID comes from its Visio name. The
                                            // two end shapes are matched by the text of their Name
                                            // subshapes, through a name search of m_Package.
                                            NoteId = FindEAID(m_ShapeRects[shapeRectsInd].ShapeName);
                                            var pEAID = FindEAName(peaname, m_Package);
                                            var cEAID = FindEAName(ceaName, m_Package);
                                            var Eel = m_ImportForm.m_Repository.GetElementByID(NoteId);
                                            var WhatLink = new List<int>();
                                            WhatLink.Add(pEAID);
                                            WhatLink.Add(cEAID);
                                            if (Eel != null)
                                            {
                                                try
                                                {
                                                    // One NoteLink is added per end, from the note to
                                                    // that end's element. An exception stops the
                                                    // remaining link for this note and is only logged.
                                                    foreach (int WhatLink1 in WhatLink)
                                                    {
                                                        var NoteLink = (EA.Connector)Eel.Connectors.AddNew("", "NoteLink");
                                                        NoteLink.ClientID = Eel.ElementID;
                                                        NoteLink.SupplierID = WhatLink1;
                                                        NoteLink.Update();
                                                        NoteLink = null;
                                                    }

                                                    Eel = null;
                                                }
                                                catch (Exception ex)
                                                {
                                                    ErrorLogs.LogException(ex);
                                                }
                                            }

                                            // FindEAName leaves its match in these fields;
                                            // clearing them keeps the next search from seeing this
                                            // one's result.
                                            ObjectID = 0;
                                            ObjectGuid = "";
                                        }
                                        else
                                        {
                                            // A two-dimensional note links through its control
                                            // handles. Rows 0 to 7 of the Controls section are
                                            // read, and each X formula is parsed like the
                                            // connector ends above. The first row that is missing,
                                            // or whose formula has no comma, throws; the catch
                                            // then ends the scan for this note and keeps the links
                                            // already made.
                                            for (int ii = 0; ii <= 7; ii++)
                                            {
                                                var cell1 = shape.get_CellsSRC((short)VisSectionIndices.visSectionControls,
                                                    (short)ii, (short)VisCellIndices.visCtlX);
                                                var cell2 = shape.get_CellsSRC((short)VisSectionIndices.visSectionControls,
                                                    (short)ii, (short)VisCellIndices.visCtlY);
                                                var fromString = cell1.FormulaU;
                                                var fromSplit = fromString.Split(',');
                                                var fromSplit2 = fromSplit[1].Split('!');
                                                var fromSplit1 = fromSplit2[0].ToString();
                                                loopShape = VisioPage.Shapes[fromSplit1];
                                                var pEAname = GetName(loopShape);
                                                // Controls glued to connectors produce no link; only
                                                // controls glued to a two-dimensional shape do.
                                                if (IsConnector(VisioPage.Shapes[fromSplit1]))
                                                {
                                                }
                                                else
                                                {
                                                    // Each control glued to an element adds its own
                                                    // NoteLink, from the note to the ID of that element
                                                    // found by name.
                                                    NoteId = FindEAID(m_ShapeRects[shapeRectsInd].ShapeName);
                                                    ConnectId = FindEAName(pEAname, m_Package);
                                                    var Eel = m_ImportForm.m_Repository.GetElementByID(NoteId);
                                                    if (Eel != null)
                                                    {
                                                        try
                                                        {
                                                            var NoteLink = (EA.Connector)Eel.Connectors.AddNew("", "NoteLink");
                                                            NoteLink.ClientID = Eel.ElementID;
                                                            NoteLink.SupplierID = ConnectId;
                                                            NoteLink.Update();
                                                            Eel = null;
                                                            NoteLink = null;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            ErrorLogs.LogException(ex);
                                                        }
                                                    }
                                                }

                                                ObjectID = 0;
                                                ObjectGuid = "";
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        ErrorLogs.LogException(ex);
                                    }
                                }
                            }
                        }
                    }
                }

                // Finds the package that owns the most reused elements on this page. The
                // comparison is strict, so on a tie the first package seen is kept. Counts of 3
                // for package 7 and 5 for package 9 pick package 9.
                int MaxPackageID = 0;
                int MaxDiagElements = 0;
                for (i = 0; i <= m_PackagesDiagramElementsCount.Length - 1; i++)
                {
                    if (m_PackagesDiagramElementsCount[i].Count > MaxDiagElements)
                    {
                        MaxDiagElements = m_PackagesDiagramElementsCount[i].Count;
                        MaxPackageID = m_PackagesDiagramElementsCount[i].PackageID;
                    }
                }

                // When no element was reused, MaxPackageID stays 0 and the diagram remains in
                // m_Package. Otherwise the diagram and every newly created element are moved into
                // the chosen package.
                if (MaxPackageID != 0)
                {
                    diag.PackageID = MaxPackageID;
                    diag.Update();
                    foreach (var pelement in m_DiagramsNonUMLElements)
                    {
                        pelement.PackageID = MaxPackageID;
                        pelement.Update();
                    }
                }

                m_ImportForm.m_Repository.OpenDiagram(diag.DiagramID);
                m_ImportForm.m_Repository.SaveDiagram(diag.DiagramID);
                importedDiagram = diag;
            }
            catch (Exception ex)
            {
                // Any failure ends the page. loopShape is the last shape visited by the note
                // control scan, or null; when it is null, AddWarning only writes a progress line.
                ErrorLogs.LogException(ex);
                AddWarning(ex.Message, loopShape);
                Debug.Print(ex.Message);
                importedDiagram = null;
            }

            return importedDiagram;
        }

        /// <summary>
        /// A shape counts as a connector when it is one-dimensional. A null shape yields false,
        /// which GetProcessShapeType relies on when the begin shape was not found.
        /// </summary>
        private bool IsConnector(Shape shape)
        {
            if (shape != null && shape.OneD != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Classifies a shape for ImportDiagram. Two-dimensional shapes, and anything whose name
        /// contains Constraint, are elements. One-dimensional shapes are connectors, except that a
        /// connector glued at both ends where either end shape is itself one-dimensional is a
        /// connector-to-connector. Exceptions yield stUnidentified.
        /// </summary>
        private ProcessShapeType GetProcessShapeType(Shape shape, Page page)
        {
            string strBegF = "";
            string strEndF = "";
            Shape t = null;
            try
            {
                List<Shape> myShapes = new List<Shape>();
                if (shape.NameU.Contains("Constraint"))
                    return ProcessShapeType.stElement;
                if (IsConnector(shape))
                {
                    // Each Connect records which cell of this shape is glued: BeginX and EndX
                    // identify the two ends, and ToSheet is the shape each end is glued to.
                    foreach (Connect connect in shape.Connects)
                    {
                        if (connect.FromCell.Name == "BeginX")
                            strBegF = connect.ToSheet.NameID;
                        else if (connect.FromCell.Name == "EndX")
                            strEndF = connect.ToSheet.NameID;
                    }

                    // A connector with either end unglued is a plain connector. It never goes to
                    // the connector-to-connector pass, even if its other end is glued to a
                    // connector.
                    if (strBegF == "" || strEndF == "")
                    {
                        return ProcessShapeType.stConnector;
                    }

                    // Now try to find by BeginX and EndX
                    foreach (Shape shp in page.Shapes)
                    {
                        if (shp.NameID == strBegF)
                        {
                            t = shp;
                            break;
                        }
                    }

                    // The begin shape is found by comparing NameID over all page shapes; if none
                    // matches, t stays null and IsConnector returns false. The end shape is
                    // fetched directly through the page's Shapes indexer by the same kind of name.
                    if (IsConnector(t))
                        return ProcessShapeType.stConnectorsConnector;
                    t = page.Shapes[strEndF];
                    if (IsConnector(t))
                        return ProcessShapeType.stConnectorsConnector;
                    return ProcessShapeType.stConnector;
                }

                return ProcessShapeType.stElement;
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                return ProcessShapeType.stUnidentified;
            }
        }

        /// <summary>
        /// Candidate end for a dangling connector. It holds the candidate's distance from the whole
        /// connector and from the connector's begin and end points.
        /// </summary>
        public class shapeWithDistance
        {
            public Shape sp;
            public double distance;
            public double distToSource;
            public double distToTarget;

            public shapeWithDistance(Shape shape)
            {
                sp = shape;
            }
        }

        /// <summary>
        /// Orders candidates by distance ascending and breaks ties by the distance to the begin
        /// point or to the end point, depending on bCompareSource. Array.Sort only uses the sign of
        /// the ±2 and ±1 results. Distances of 1 and 3 give -2, so the closer shape comes first.
        /// </summary>
        public class myComparer : IComparer<shapeWithDistance>
        {
            /// <summary>
            /// Set by NearestShape: true compares the distance to the begin point on ties, false
            /// the distance to the end point.
            /// </summary>
            public bool bCompareSource;

            public int Compare(shapeWithDistance x, shapeWithDistance y)
            {
                if (y.distance < x.distance)
                    return 2;
                else if (y.distance == x.distance)
                {
                    if (bCompareSource)
                    {
                        if (y.distToSource < x.distToSource)
                            return 1;
                        else if (y.distToSource == x.distToSource)
                            return 0;
                        else
                            return -1;
                    }
                    else
                    {
                        if (y.distToTarget < x.distToTarget)
                            return 1;
                        else if (y.distToTarget == x.distToTarget)
                            return 0;
                        else
                            return -1;
                    }
                }
                else
                    return -2;
            }
        }

        /// <summary>
        /// Returns the universal name of the two-dimensional page shape nearest to the connector,
        /// or an empty string when the page has none; it is used when an end is not glued. isSource
        /// selects which endpoint breaks ties. The connector itself is excluded because it is
        /// one-dimensional.
        /// </summary>
        private string NearestShape(Shape shape, Shapes shapes, bool isSource)
        {
            shapeWithDistance[] sortedShapes = new shapeWithDistance[0];
            double X1 = shape["BeginX"].ResultIU;
            double Y1 = shape["BeginY"].ResultIU;
            double X2 = shape["EndX"].ResultIU;
            double Y2 = shape["EndY"].ResultIU;
            object WhatObject1 = 0, WhatObject2 = 0, WhatObject3 = 0;
            // Guides, hidden shapes and data graphics take part in the distance calculations, so
            // they can also be chosen as nearest.
            short flags = (short)(VisSpatialRelationFlags.visSpatialIncludeGuides |
                                  VisSpatialRelationFlags.visSpatialIncludeHidden |
                                  VisSpatialRelationFlags.visSpatialIncludeDataGraphics);
            foreach (Shape shp in shapes)
            {
                if (!IsConnector(shp))
                {
                    Array.Resize(ref sortedShapes, sortedShapes.Length + 1);
                    sortedShapes[sortedShapes.Length - 1] = new shapeWithDistance(shp);
                    // get_DistanceFrom measures between the two shapes; get_DistanceFromPoint
                    // measures from the candidate to one endpoint of the connector.
                    sortedShapes[sortedShapes.Length - 1].distance =
                        shape.get_DistanceFrom(shp, flags);
                    sortedShapes[sortedShapes.Length - 1].distToSource =
                        shp.get_DistanceFromPoint(X1, Y1, flags,
                            out WhatObject1, out WhatObject2, out WhatObject3);
                    sortedShapes[sortedShapes.Length - 1].distToTarget =
                        shp.get_DistanceFromPoint(X2, Y2, flags,
                            out WhatObject1, out WhatObject2, out WhatObject3);
                }
            }

            myComparer comparer = new myComparer();
            comparer.bCompareSource = isSource;
            // Array.Sort is not stable, so candidates that are equal in both keys can come out in
            // either order.
            Array.Sort(sortedShapes, comparer);
            if (sortedShapes.Length == 0)
                return "";
            return sortedShapes[0].sp.NameU;
        }

        /// <summary>
        /// Returns the EA ID registered for a shape name on this page, or 0 for an empty or unknown
        /// name. Callers treat 0 as not found and fall back to a name search or the nearest shape.
        /// </summary>
        private int FindEAID(string ShapeName)
        {
            if (ShapeName != "" && m_ShapeNameToEAID.ContainsKey(ShapeName))
                return m_ShapeNameToEAID[ShapeName];
            else
                return 0;
        }

        /// <summary>
        /// Creates the EA connector for one Visio connector. Each end is resolved in turn: by glue
        /// to a shape, then by shape name, then by the Name subshape text, then by the nearest
        /// shape. i1 holds the source element ID and i the target ID, while i2 and i3 hold IDs for
        /// ends glued to other connectors. An existing connector found by GUID or tag is updated;
        /// otherwise a new connector and its diagram link are added. Failures are logged, warned
        /// and reported as rtFailure.
        /// </summary>
        private void CreateConnector(Diagram EADiagram, Shape shape, Shapes shapes)
        {
            string sConnectorType = "";
            string strFType = "";
            string strSource = "";
            string strTarget = "";
            string sTargetType, sSourceType;
            int i, i1, i2, i3;
            string sourceEAType = "", targetEAType = "";
            double shapeStartX, shapeStartY, shapeEndX, shapeEndY;
            bool bReverted = false;

            i2 = 0;
            i1 = 0;
            i3 = 0;
            i = 0;
            try
            {
                if (shape == null)
                    return;
                // The endpoints are read up front; the begin point later offsets the geometry rows
                // when the route path is built.
                shapeStartX = shape["BeginX"].ResultIU;
                shapeStartY = shape["BeginY"].ResultIU;
                shapeEndX = shape["EndX"].ResultIU;
                shapeEndY = shape["EndY"].ResultIU;
                // First find start target id
                foreach (Connect connect in shape.Connects)
                {
                    if (connect.FromCell.Name == "BeginX")
                    {
                        strSource = connect.ToSheet.NameID;
                        break;
                    }
                }

                // strSource is the NameID of the shape the begin end is glued to, or empty when
                // that end is loose.
                if (strSource != "")
                {
                    var ss = shapes[strSource];
                    if (ss != null)
                    {
                        // A master-less end shape is recorded as Text. Otherwise its master name
                        // is normalised and looked up to get its EA stereotype, which later
                        // decides whether ControlFlow must become Dependency.
                        if (ss.Master == null)
                            sourceEAType = "Text";
                        else
                        {
                            strFType = ss.Master.NameU;
                            strFType = GetUniqueMasterName(m_VisioTemplate, strFType);
                            if (m_ImportForm.m_MasterToEATypeMap.ContainsKey(strFType))
                                sourceEAType = m_ImportForm.m_MasterToEATypeMap[strFType].m_EAStereotypeName;
                        }

                        // An end glued to a connector is resolved into i2, using its master name
                        // and then its Name text; an end glued to an element fills i1.
                        if (IsConnector(ss))
                        {
                            i2 = FindEAID(ss.Master.Name);
                            if (i2 == 0)
                                i2 = FindEAName(GetName(ss), m_Package);
                        }
                        else
                        {
                            // Looks up by Visio name first, then by the Name subshape text
                            // searched across m_Package.
                            i1 = FindEAID(ss.Name);
                            if (i1 == 0)
                            {
                                ObjectID = 0;
                                i1 = FindEAName(GetName(ss), m_Package);
                            }
                        }
                    }
                }

                sTargetType = "";
                sSourceType = "";
                // Nothing was found for the begin end, so the two-dimensional shape nearest the
                // connector is taken, with ties broken by distance to the begin point.
                if (i1 == 0)
                { //it means the id is not found,let's try to get nearest shape
                    string nearestShape_Sch = NearestShape(shape, shapes, true);
                    if (nearestShape_Sch != "")
                        i1 = FindEAID(nearestShape_Sch);
                }

                // Now find finish target id

                foreach (Connect connect in shape.Connects)
                {
                    // The shape glued at EndX is the target; the loop stops at the first such
                    // connection.
                    if (connect.FromCell.Name == "EndX")
                    {
                        strTarget = connect.ToSheet.NameID;
                        break;
                    }
                }

                // Both special names are exactly 14 characters long, so only names at least that
                // long can start with them.
                if (!(shape.NameU.Length < 14))
                {
                    var s = shape.NameU.Substring(0, 14);
                    if (s == "Object callout")
                    {
                        // For a callout connector, the target is the element created for the
                        // callout shape itself in the node pass, looked up by the callout's name.
                        strTarget = shape.NameU;
                        i = FindEAID(strTarget);
                    }
                    else if (s == "Loop on center")
                    {
                        // A loop drawn on a centre becomes a DFD_DataFlow from the source element
                        // to itself, named after the shape text with line breaks turned into
                        // spaces. The method then returns with no diagram link and no report
                        // entry. When no source was found, it falls through to the normal
                        // handling.
                        if (i1 != 0)
                        {
                            var Eel = m_ImportForm.m_Repository.GetElementByID(i1);
                            if (Eel != null)
                            {
                                string sname = "";

                                sname = shape.Text;
                                sname = sname.Replace("\n", " ");
                                var conn = (EA.Connector)Eel.Connectors.AddNew(sname, "DFD_DataFlow");
                                conn.SupplierID = i1;
                                conn.Update();
                            }

                            return;
                        }
                    }
                }

                // The target is resolved like the source. A target glued to a connector stores its
                // registered ID in i3, and a target element fills i.
                if (strTarget != "")
                {
                    var ss = shapes[strTarget];
                    if (ss != null)
                    {
                        if (ss.Master == null)
                            targetEAType = "Text";
                        else
                        {
                            strFType = ss.Master.NameU;
                            strFType = GetUniqueMasterName(m_VisioTemplate, strFType);
                            if (m_ImportForm.m_MasterToEATypeMap.ContainsKey(strFType))
                                targetEAType = m_ImportForm.m_MasterToEATypeMap[strFType].m_EAStereotypeName;
                        }

                        if (IsConnector(ss))
                        {
                            i3 = FindEAID(strTarget);
                            if (i2 == 0)
                                i2 = FindEAName(GetName(ss), m_Package);
                        }
                        else
                        {
                            i = FindEAID(ss.Name);
                            if (i == 0)
                            {
                                {
                                    var ss2 = GetName(ss);
                                    if (!string.IsNullOrEmpty(ss2))
                                        i = FindEAName(ss2, m_Package);
                                }
                            }
                        }
                    }
                }

                //code added to get nearest shape in case the connector is dangling
                if (i == 0)
                { //it means the id is not found,let's try to get nearest shape
                    // Nothing was found for the target, so the nearest two-dimensional shape is
                    // used, with ties broken by distance to the end point.
                    string nearestShape_Tar = NearestShape(shape, shapes, false);
                    if (nearestShape_Tar != "")
                        i = FindEAID(nearestShape_Tar);
                }

                // The GUID text comes from the formula of User.UMLObjectGUID when that cell
                // exists. A formula written with surrounding double quotes loses them.
                var tempText = "";
                if (shape.get_CellExistsU("User.UMLObjectGUID", 1) != 0)
                    tempText = shape["User.UMLObjectGUID"].Formula;
                if (tempText.Length > 0 && tempText.Substring(0, 1) == @"""")
                {
                    tempText = tempText.Trim('"');
                }

                string sConnTag = tempText;
                // GuidToEAID maps the GUID to an existing connector ID, with 0 meaning none. The
                // fallback looks for a connector tag named visio_uid whose value is the same text.
                int conID = m_ImportForm.GuidToEAID(sConnTag);
                if (conID == 0)
                {
                    XmlDocument xDoc;
                    string xSQLQuery, rXML;
                    xDoc = new XmlDocument();
                    // Single quotes in the tag are doubled so the value stays one SQL string
                    // literal.
                    xSQLQuery = "SELECT ElementID FROM t_connectortag WHERE VALUE='" + sConnTag.Replace("'", "''") +
                                "' AND Property='visio_uid'";

                    rXML = m_ImportForm.m_Repository.SQLQuery(xSQLQuery);
                    if (rXML != "")
                    {
                        xDoc.LoadXml(rXML);
                        // SQLQuery returns its result rows as XML under EADATA/Dataset_0/Data/Row.
                        // Every row with a non-zero ElementID overwrites conID, so the last such
                        // row wins.
                        XmlNodeList nList = xDoc.SelectNodes("//EADATA//Dataset_0//Data//Row");
                        foreach (XmlNode node in nList)
                        {
                            var temp = node.SelectSingleNode("ElementID").InnerText;
                            if (temp != "0")
                            {
                                conID = Convert.ToInt32(temp);
                            }
                        }
                    }
                }

                // If either end is still unresolved after the nearest-shape fallback, nothing is
                // created; the shape is warned about and reported as a dangling connector.
                if (i1 == 0 || i == 0)
                {
                    AddWarning("Dangling connector: ", shape);
                    m_CurrentDocReport.AddEntry(shape, shape.NameU, shape.Text, DocReport.ReportEntryType.rtFailure,
                        "Dangling connector");
                    return;
                }

                try
                {
                    // When no existing connector was found and the text is exactly «refines»,
                    // «traces» or «uses», a connector is added directly and the method returns,
                    // with no diagram link and no report entry.
                    if (conID == 0)
                    {
                        var el1 = m_ImportForm.m_Repository.GetElementByID(i1);
                        var conName = shape.NameU;
                        var names = conName.Split('.');
                        var value = GetName(shape);
                        var s = shape.Text;
                        // When the text starts with «, the stereotype is the text between the
                        // marks; for «uses» that is uses.
                        if (shape.Text.Contains("«") && shape.Text.Contains("»"))
                        {
                            var i11 = shape.Text.IndexOf("«");
                            var i21 = shape.Text.IndexOf("»");
                            s = shape.Text.Substring(i11 + 1, i21 - 1);
                        }

                        // «refines» becomes a Dependency whose stereotype refine is set after the
                        // first Update. «traces» and «uses» become Associations carrying the
                        // bracketed text as their stereotype.
                        if (shape.Text == "«refines»" || shape.Text == "«traces»" || shape.Text == "«uses»")
                        {
                            if (shape.Text != "«refines»")
                            {
                                var conn = (Connector)el1.Connectors.AddNew("", "Association");
                                conn.SupplierID = i;
                                conn.ClientID = i1;
                                conn.Stereotype = s;
                                conn.Update();
                                conn = null;
                                return;
                            }
                            else
                            {
                                var conn = (Connector)el1.Connectors.AddNew("", "Dependency");
                                conn.SupplierID = i;
                                conn.ClientID = i1;
                                conn.Update();
                                conn.Stereotype = "refine";
                                conn.Update();
                                conn = null;
                                return;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLogs.LogException(e);
                }

                // A shape that carries a GUID and whose User.UMLShapeType is 64 or 93 is placed as
                // an element rather than drawn as a connector, and the method returns afterwards.
                if (tempText != "")
                {
                    var shpType = (int)shape["User.UMLShapeType"].ResultIU;
                    if (shpType == 64 || shpType == 93)
                    {
                        {
                            // The first and last characters of the GUID text are dropped before
                            // the lookup, so a text such as [abc] is looked up as abc.
                            int nodeElemID = m_ImportForm.GuidToEAID(tempText.Substring(1, tempText.Length - 2));
                            var nodeElem = m_ImportForm.m_Repository.GetElementByID(nodeElemID);
                            var newObj = (DiagramObject)EADiagram.DiagramObjects.AddNew("", "");
                            newObj.ElementID = nodeElem.ElementID;
                            // The object is centred on the connector's midpoint in diagram units
                            // and is 50 wide and 30 high. BeginX 1 and EndX 3 give x positions 120
                            // and 360 and a midpoint of 240, so left is 215 and right is 265.
                            double BeginX1 = (TranslatePointX(shape["BeginX"].ResultIU) +
                                              TranslatePointX(shape["EndX"].ResultIU)) / 2;
                            double BeginY1 = (TranslatePointY(shape["BeginY"].ResultIU) +
                                              TranslatePointY(shape["EndY"].ResultIU)) / 2;
                            newObj.left = (int)BeginX1 - 25;
                            newObj.right = (int)BeginX1 + 25;
                            newObj.top = (int)BeginY1 + 15;
                            newObj.bottom = (int)BeginY1 - 15;
                            newObj.Update();
                            // When i2 and i3 are both set, the pair is stored in NoteLinks as an
                            // EAConnectEnds value; in the other cases the value stored is i2.
                            if (i2 != 0)
                            {
                                if (i3 != 0)
                                {
                                    EAConnectEnds ec;
                                    ec.m_start = i2;
                                    ec.m_end = i3;
                                    nodeElem.Properties.Item("NoteLinks").Value = ec;
                                }
                                else
                                {
                                    nodeElem.Properties.Item("NoteLinks").Value = i2;
                                }

                                nodeElem.Update();
                            }
                            else if (i3 != 0)
                            {
                                if (i3 != 0)
                                {
                                    nodeElem.Properties.Item("NoteLinks").Value = i2;
                                }

                                nodeElem.Update();
                            }

                            return;
                        }
                    }
                }

                var conn1 = (EA.Connector)null;
                // An existing connector is only adjusted and saved here. Default names are
                // cleared, and an Association stereotyped refines becomes a plain Dependency
                // refine with empty cardinalities and roles. The block that adds a connector and a
                // diagram link runs only when no connector was found, so existing connectors get
                // no new link on this diagram.
                if (conID > 0)
                {
                    conn1 = m_ImportForm.m_Repository.GetConnectorByID(conID);
                    Debug.Print("CreateConnector: Use Existing " + conn1.Type + " " + conn1.ClientID + " -> " +
                                conn1.SupplierID);
                    if (conn1.SupplierID == i1)
                    {
                        bReverted = true;
                    }

                    var conname = conn1.Name;

                    var ctype = conn1.Type;
                    // Names made of the type followed by a positive number, such as Association12,
                    // are cleared.
                    if (IsDefaultConnectorName(conname, ctype))
                    {
                        conn1.Name = "";
                    }

                    // for resolving refines relationship
                    if (conn1.Type == "Association" && conn1.Stereotype == "refines")
                    {
                        conn1.Type = "Dependency";
                        conn1.Stereotype = "refine";
                        conn1.ClientEnd.Cardinality = "";
                        conn1.ClientEnd.Role = "";
                        conn1.SupplierEnd.Cardinality = "";
                        conn1.SupplierEnd.Role = "";
                        conn1.Direction = "Source -> Destination";
                    }

                    conn1.Update();
                }
                else
                    conn1 = null;

                if (conn1 == null)
                {
                    object NewConnector;
                    Element mySourceElement;
                    // New connector: the source element owns it, and the template's default
                    // connector type applies unless the master mapping below overrides it.
                    mySourceElement = m_ImportForm.m_Repository.GetElementByID(i1);
                    sConnectorType = m_ImportForm.m_defaultTypeMap[m_VisioTemplate].sDefaultConnector;
                    string s1 = "";
                    string s2 = shape.Text;

                    // check stereotype
                    if (shape.Text.Contains("«") && shape.Text.Contains("»"))
                    {
                        string s3 = shape.Text;
                        s3 = s3.Replace("()", "");
                        int i11 = s3.IndexOf("«");
                        int i21 = s3.IndexOf("»");
                        // The stereotype is taken from between « and » after () has been removed;
                        // for «flow» the stereotype is flow. When the text ends right after », as
                        // in «flow», the name is cleared. Otherwise the whole text, marks
                        // included, stays the name.
                        s1 = s3.Substring(i11 + 1, i21 - 1);
                        // set shape name to empty
                        if (s3.Length == i21 + 1)
                            s2 = "";
                    }

                    // Line breaks in the name become spaces.
                    s2 = s2.Replace("\n", " ");
                    if (shape.Master != null)
                    {
                        // The connector's kind comes from the ConnectingObjectType shape data, or
                        // else from the master name cut at the first dot, so Dynamic connector.12
                        // becomes Dynamic connector.
                        strFType = GetCustomPropertyValue(shape, "ConnectingObjectType");
                        if (strFType == string.Empty)
                        {
                            // get master name
                            strFType = shape.Master.Name;
                            int i11 = strFType.IndexOf(".");
                            if (i11 > 0)
                                strFType = strFType.Substring(0, i11);
                        }

                        if (strFType == "Object callout")
                        {
                            strFType = "Object callout.Connector";
                        }

                        // Generic connectors, and messages on sequence diagrams, are looked up
                        // under a template-prefixed key for the listed templates, for example
                        // BPMN::Dynamic connector. This gives each listed template its own map
                        // entry.
                        if (strFType == "Dynamic connector" || strFType == "Dynamic Connector" ||
                            EADiagram.Type == "Sequence" && strFType == "Message")
                        {
                            if (m_VisioTemplate == "BASICD" || m_VisioTemplate == "BASFLO" ||
                                m_VisioTemplate == "BLOCK" || m_VisioTemplate == "BPMN" || m_VisioTemplate == "XFUNC" ||
                                m_VisioTemplate == "DATMOD" || m_VisioTemplate == "EPC" || m_VisioTemplate == "ORGCH" ||
                                m_VisioTemplate == "SDL" || m_VisioTemplate == "UUSEME" || m_VisioTemplate == "USTAME" ||
                                m_VisioTemplate == "USEQME" || m_VisioTemplate == "UACTME" ||
                                m_VisioTemplate == "USTRME")
                                strFType = m_VisioTemplate + "::" + strFType;
                        }
                        else if (strFType == "Line-curve connector")
                        {
                            if (m_VisioTemplate == "SDL")
                                strFType = "SDL::" + strFType;
                        }
                        else if (strFType == "Transition ")
                            strFType = "Transition";

                        // A mapping to an empty stereotype means this kind of connector is not
                        // imported, and the method returns without creating anything.
                        if (m_ImportForm.m_MasterToEATypeMap.ContainsKey(strFType))
                        {
                            var st = m_ImportForm.m_MasterToEATypeMap[strFType].m_EAStereotypeName;

                            if (st == "")
                                return;
                            else if (m_ImportForm.m_EATypes.ContainsKey(st))
                            {
                                sConnectorType = m_ImportForm.m_EATypes[st].m_apply_type;
                                s1 = m_ImportForm.m_EATypes[st].m_name;
                            }
                        }
                    }

                    // ControlFlow becomes Dependency when either end's mapped type is Class, and a
                    // Dependency master always yields a Dependency.
                    if ((sourceEAType == "Class" || targetEAType == "Class") && sConnectorType == "ControlFlow")
                    {
                        sConnectorType = "Dependency";
                    }
                    else if (strFType == "Dependency")
                        sConnectorType = "Dependency";

                    // The connector is named s2 and its supplier is the target element. Its
                    // stereotype s1 comes from the « » text or from the type mapping; when both
                    // apply, the mapping wins.
                    NewConnector = mySourceElement.Connectors.AddNew(s2, sConnectorType);
                    ((EA.Connector)NewConnector).SupplierID = i;
                    ((EA.Connector)NewConnector).Stereotype = s1;
                    Debug.Print("CreateConnector: New " + ((EA.Connector)NewConnector).Type + " " +
                                ((EA.Connector)NewConnector).ClientID + " -> " + ((EA.Connector)NewConnector).SupplierID);

                    // Direction follows the arrowhead cells: both ends give Bi-Directional, begin
                    // only gives Destination -> Source, end only gives Source -> Destination, and
                    // none gives Unspecified. Message Flow keeps the default direction.
                    bool bBeginArrow = (shape["BeginArrow"].ResultIU > 0);
                    bool bEndArrow = (shape["EndArrow"].ResultIU > 0);
                    if (strFType == "Message Flow")
                    {
                        // message transfer in EA implies both ends arrows
                    }
                    else if (bBeginArrow && bEndArrow)
                        ((EA.Connector)NewConnector).Direction = "Bi-Directional";
                    else if (bBeginArrow)
                        ((EA.Connector)NewConnector).Direction = "Destination -> Source";
                    else if (bEndArrow)
                        ((EA.Connector)NewConnector).Direction = "Source -> Destination";
                    else
                        ((EA.Connector)NewConnector).Direction = "Unspecified";

                    ((EA.Connector)NewConnector).RouteStyle = 3;
                    ((EA.Connector)NewConnector).Update();

                    // The connector is registered under its universal name so connectors glued to
                    // it can resolve it. A callout connector gets .Connector appended, which keeps
                    // its key apart from the callout's element entry, since Dictionary.Add throws
                    // on a duplicate key.
                    string ss1 = shape.NameU;
                    if (shape.NameU.Length >= 14 && shape.NameU.Substring(0, 14) == "Object callout")
                        ss1 = ss1 + ".Connector";
                    m_ShapeNameToEAID.Add(ss1, ((EA.Connector)NewConnector).ConnectorID);
                    string path = "";
                    // The route path is built only for connectors with a single geometry section,
                    // and only from that section's interior vertices.
                    if (shape.GeometryCount == 1)
                    {
                        short geometrySection = (short)VisSectionIndices.visSectionFirstComponent;
                        // Row 0 of a geometry section holds its settings and row 1 is the start
                        // point, so rows 2 to RowCount-2 are the bends between start and end. With
                        // 5 rows, rows 2 and 3 are examined.
                        for (short row = 2; row < shape.get_RowCount(geometrySection) - 1; row++)
                        {
                            // Each vertex is offset by the connector's begin point before it is
                            // converted to diagram units.
                            double sx = shapeStartX + shape.get_CellsSRC(geometrySection, row, (short)VisCellIndices.visX).ResultIU;
                            double sy = shapeStartY + shape.get_CellsSRC(geometrySection, row, (short)VisCellIndices.visY).ResultIU;
                            double temp_x = shapeStartX + shape.get_CellsSRC(geometrySection, (short)(row - 1), (short)VisCellIndices.visX).ResultIU;
                            double temp_y = shapeStartY + shape.get_CellsSRC(geometrySection, (short)(row - 1), (short)VisCellIndices.visY).ResultIU;
                            double nx = shapeStartX + shape.get_CellsSRC(geometrySection, (short)(row + 1), (short)VisCellIndices.visX).ResultIU;
                            double ny = shapeStartY + shape.get_CellsSRC(geometrySection, (short)(row + 1), (short)VisCellIndices.visY).ResultIU;
                            // A bend is dropped when it lies on a straight horizontal or vertical
                            // run, that is, when the previous, current and next vertices share x
                            // or share y.
                            if (!((sx == temp_x && sx == nx) || (sy == temp_y && sy == ny)))
                            {
                                // Points are appended only while the path is at most 244
                                // characters long, so the path ends only a little past that
                                // length. Each point is written as x:y; in diagram units.
                                if (path.Length <= 244)
                                {
                                    if (bReverted)
                                        path = TranslatePointX(sx) + ":" + TranslatePointY(sy) + ";" + path;
                                    else
                                        path = path + TranslatePointX(sx) + ":" + TranslatePointY(sy) + ";";
                                }
                            }
                        }
                    }

                    EA.DiagramLink newL;
                    // The diagram link places the new connector on this diagram with the computed
                    // path.
                    newL = (EA.DiagramLink)EADiagram.DiagramLinks.AddNew("", "");
                    newL.ConnectorID = ((EA.Connector)NewConnector).ConnectorID;
                    newL.Style = "Mode=3;";
                    newL.Path = path;
                    newL.IsHidden = false;
                    // sTargetType and sSourceType are always empty here, so the geometry is only
                    // the fixed label layout text.
                    newL.Geometry = sTargetType + sSourceType + "EDGE=4;$LLB=;LLT=;LMT=CX=35:CY=0:OX=0:OY=0:HDN=0:BLD=0:ITA=0:UND=0:CLR=-1:ALN=1:DIR=0:ROT=0;LMB=;LRT=;LRB=;";
                    newL.Update();

                    m_CurrentDocReport.AddEntry(shape, sConnectorType, shape.Text, DocReport.ReportEntryType.rtConnector, "");
                }
            }
            catch (Exception e)
            {
                // Any failure leaves the connector out; it is logged, warned about and reported
                // with the exception message.
                ErrorLogs.LogException(e);
                AddWarning("Couldn't create connector (" + e.Message + "): ", shape);
                m_CurrentDocReport.AddEntry(shape, sConnectorType, shape.Text, DocReport.ReportEntryType.rtFailure,
                    e.Message);
            }
        }

        /// <summary>
        /// Returns the value of the first shape data row whose Prompt cell equals sPropertyName,
        /// scanning rows from 0 while a value cell exists. Returns an empty string when no row
        /// matches. Values are read as formatted strings, with no unit conversion.
        /// </summary>
        public static string GetCustomPropertyValue(Shape shape, string sPropertyName)
        {
            // loop through all shape CUSTOM PROPERTIES
            // 243 = visSectionProp
            // 0 = row
            // 2 = visCustPropsPrompt - custom property name
            // 0 = visCustPropsValue - custom property value
            short row = 0;
            while (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionProp, row, (short)VisCellIndices.visCustPropsValue, 0) != 0)
            {
                string strPropName = shape.get_CellsSRC((short)VisSectionIndices.visSectionProp, row,
                    (short)VisCellIndices.visCustPropsPrompt)[(object)VisUnitCodes.visNoCast];
                string strPropValue = shape.get_CellsSRC((short)VisSectionIndices.visSectionProp, row,
                    (short)VisCellIndices.visCustPropsValue)[(object)VisUnitCodes.visNoCast];
                if (strPropName == sPropertyName)
                {
                    // found target property
                    return strPropValue;
                }
                else
                {
                    // try next
                    row = (short)(row + 1);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds ControlFlow connectors implied by signal shapes. For each subshape of a Signal Send
        /// or Signal Receipt instance, the shape's glued connections are checked for the control
        /// row that matches that subshape's master. Composite with Controls.Row_1 points from the
        /// glued shape to this shape; Composite Navigable with Controls.Row_2 points from this
        /// shape to the glued shape. The subshape's text names the connector.
        /// </summary>
        private void CreateSpecificConnector(Diagram EADiagram, Shape shape, Document visioDoc, Page visioPage)
        {
            if (shape.Master == null)
                return;
            string tmp = shape.Master.Name;
            int index = tmp.IndexOf(".");
            if (index > 0) tmp = tmp.Substring(0, index);
            // The master name is cut at the first dot before comparing, so Signal Send.12 still
            // qualifies.
            if (!(tmp == "Signal Send" || tmp == "Signal Receipt")) return;
            string Connector = "ControlFlow";
            int BeginN = 0;
            int EndN = 0;
            foreach (Shape shp in shape.Shapes)
            {
                try
                {
                    string Name = "";
                    // The Name subshape only labels the signal and produces no connector.
                    if (shp.Name == "Name")
                    {
                        continue;
                    }

                    Name = shp.Text;
                    Element newObj = null;
                    Master myTempM1 = visioDoc.Masters[shp.MasterShape.ID];
                    if (myTempM1 != null)
                    {
                        foreach (Connect connect in shape.Connects)
                        {
                            if (myTempM1.NameU == "Composite" && connect.FromCell.Name == "Controls.Row_1")
                            {
                                // Both ends are read with the dictionary indexer, so an
                                // unregistered shape name throws, and the catch reports this
                                // subshape as failed.
                                BeginN = m_ShapeNameToEAID[connect.ToSheet.Name];
                                EndN = m_ShapeNameToEAID[shape.Name];
                            }
                            else if (myTempM1.NameU == "Composite Navigable" && connect.FromCell.Name == "Controls.Row_2")
                            {
                                EndN = m_ShapeNameToEAID[connect.ToSheet.Name];
                                BeginN = m_ShapeNameToEAID[shape.Name];
                            }
                            else
                                continue;
                            // Connections that match neither master and row were skipped by the
                            // continue above; each match adds one connector owned by the begin
                            // element.
                            newObj = m_ImportForm.m_Repository.GetElementByID(BeginN);
                            EA.Connector newC = (EA.Connector)newObj.Connectors.AddNew(Name, Connector);
                            newC.SupplierID = EndN;
                            Debug.Print("CreateConnector: New " + newC.Type + " " + newC.ClientID + " -> " + newC.SupplierID);
                            newC.Direction = "Source -> Destination";
                            newC.RouteStyle = 3;
                            newC.Update();
                            m_CurrentDocReport.AddEntry(shp, Connector, shp.Text,
                                DocReport.ReportEntryType.rtConnector, "");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogs.LogException(ex);
                    AddWarning("Couldn't create connector (" + ex.Message + "): ", shape);
                    m_CurrentDocReport.AddEntry(shape, Connector, shape.Text, DocReport.ReportEntryType.rtFailure,
                        ex.Message);
                }
            }
        }

        /// <summary>
        /// True when CName is CType followed by a positive whole number. Association12 with
        /// Association gives true. Association alone gives false because it is not longer than the
        /// type, and Association0 gives false. A suffix that is not a number makes Convert.ToInt32
        /// throw into the caller's catch.
        /// </summary>
        private bool IsDefaultConnectorName(string CName, string CType)
        {
            bool IsDefName = false;

            if (CName.Length > CType.Length)
            {
                if (CName.Substring(0, CType.Length) == CType && Convert.ToInt32(CName.Substring(CType.Length)) > 0)
                {
                    IsDefName = true;
                }
            }

            return IsDefName;
        }

        /// <summary>
        /// Turns a master name into the key used in the master-to-EA maps. Text from the first dot
        /// on is dropped, names starting with Container plus a space collapse to Container, and
        /// names that several templates share get a template prefix. Decision.7 under BASFLO
        /// becomes BASFLO::Decision, and CFF Container becomes XFUNC::CFF Container for any
        /// template except BPMN.
        /// </summary>
        private string GetUniqueMasterName(string sTemplate, string sMasterName)
        {
            // A dot at position 0 is not treated as a separator, so such names are kept whole.
            int index = sMasterName.IndexOf(".");
            if (index > 0)
                sMasterName = sMasterName.Substring(0, index);
            if (sMasterName.Length >= 10 && sMasterName.Substring(0, 10) == "Container ")
                sMasterName = "Container";
            if (sMasterName == "Button")
            {
                if (sTemplate == "BLOCK")
                    sMasterName = "BLOCK::" + sMasterName;
            }
            else if (sMasterName == "CFF Container")
            {
                if (sTemplate != "BPMN")
                    sMasterName = "XFUNC::" + sMasterName;
            }
            else if (sMasterName == "Process")
            {
                if (sTemplate == "DATMOD")
                    sMasterName = "DATMOD::" + sMasterName;
            }
            else if (sMasterName == "Object")
            {
                if (sTemplate == "DATFLO")
                    sMasterName = "DATFLO::" + sMasterName;
            }
            else if (sMasterName == "Move")
            {
                if (sTemplate == "TQM")
                    sMasterName = "TQM::" + sMasterName;
            }
            else if (sMasterName == "On-page reference" || sMasterName == "Off-page reference")
            {
                if (sTemplate == "SDL")
                    sMasterName = "SDL::" + sMasterName;
            }
            else if (sMasterName == "Document")
            {
                if (sTemplate == "SDL")
                    sMasterName = "SDL::" + sMasterName;
            }
            else if (sMasterName == "State")
            {
                if (sTemplate == "DATFLO")
                    sMasterName = "DATFLO::" + sMasterName;
            }
            else if (sMasterName == "Decision")
            {
                // Decision is shared by three templates, and each of them gets its own prefix.
                if (sTemplate == "BASFLO" || sTemplate == "SDL" || sTemplate == "TQM")
                    sMasterName = sTemplate + "::" + sMasterName;
            }

            return sMasterName;
        }

        /// <summary>
        /// Imports one node shape. A shape whose Visio GUID already maps to an EA element reuses
        /// that element and counts its package. Otherwise the element type comes from the master
        /// mappings or the shape's style; some kinds are only placed as links to existing elements,
        /// and the rest get a new element with name, notes, stereotype, tagged values and container
        /// parent. Swimlanes become diagram lanes; everything else is registered in
        /// m_ShapeNameToEAID and placed through CreateDiagramObject. Failures are logged and
        /// reported, not rethrown.
        /// </summary>
        private void CreateElement(Diagram EADiagram, Page VisioPage, Shape shape, Colors DocumentColours, int Seq)
        {
            Debug.Assert(m_CurrentDocReport != null, "");

            string t = "";
            // Look for the shape type
            string stereo = "";
            string name = "";
            string sValue = "";
            string sType = "";
            bool bSkip = false;
            string singleshapeForPackage = "";
            string shapeType = "";
            Element newObj = null;
            Package newPackage = null;
            string createdPackage = "";
            try
            {
                // visGetOrMakeGUID gives the shape a GUID when it has none, so the Visio document
                // may change here and UID is normally not empty.
                string UID = shape.get_UniqueID((short)VisUniqueIDArgs.visGetOrMakeGUID);
                int UEAID = 0;
                if (UID != null && UID != "")
                {
                    // GuidToEAID returns 0 when no EA element carries this GUID, which selects the
                    // creation branch below.
                    UEAID = m_ImportForm.GuidToEAID(UID);
                    newObj = m_ImportForm.m_Repository.GetElementByGuid(UID);
                }

                // Creation branch: the element type, name, notes and stereotype are worked out
                // before anything is added to the repository.
                if (UEAID == 0)
                {
                    int subtype = 0;
                    sType = m_ImportForm.m_defaultTypeMap[m_VisioTemplate].sDefaultElement;
                    // The shape type from GlobalUtils is normalised like a master name and
                    // trimmed; any type containing Constraint is treated as Constraint.
                    shapeType = GetUniqueMasterName(m_VisioTemplate, GlobalUtils.GetVisioShapeType(shape))
                        .TrimStart(' ').TrimEnd(' ');
                    if (shapeType.Contains("Constraint"))
                        shapeType = "Constraint";
                    string VisioShapeName = GetName(shape);
                    if (m_ImportForm.m_MasterToEATypeMap.ContainsKey(shapeType))
                    {
                        string sStereo = m_ImportForm.m_MasterToEATypeMap[shapeType].m_EAStereotypeName;

                        // A mapping to an empty stereotype means the shape kind is not imported at
                        // all: nothing is created, placed or registered.
                        if (sStereo == "")
                            return;
                        else if (m_ImportForm.m_EATypes.ContainsKey(sStereo))
                        {
                            // The EA type table supplies the base element type, the numeric
                            // subtype, a type name and the stereotype.
                            sType = m_ImportForm.m_EATypes[sStereo].m_apply_type;
                            subtype = Convert.ToInt32(m_ImportForm.m_EATypes[sStereo].m_nType);
                            name = m_ImportForm.m_EATypes[sStereo].m_sType;
                            stereo = m_ImportForm.m_EATypes[sStereo].m_name;
                        }

                        if (shapeType == "Interface" || shapeType == "Component" || shapeType == "Bound Element")
                            //it is for component data structure template
                            bSkip = true;
                        else
                            bSkip = false;
                    }
                    else
                    {
                        switch (shapeType)
                        {
                            case "":
                                // Master-less shapes are classified by appearance. Text Only style
                                // gives a Note, an empty shape a Boundary, and a plain Normal
                                // shape with text a Text element; anything else gets the template
                                // default.
                                if (shape.Style == "Text Only")
                                    sType = "Note";
                                else if (shape.Text == "")
                                    sType = "Boundary";
                                else if (shape.Style == "Normal" && shape.Type == (int)VisShapeTypes.visTypeShape)
                                    sType = "Text";
                                else
                                    sType = m_ImportForm.m_defaultTypeMap[m_VisioTemplate].sDefaultElement;
                                break;
                            // Class shapes are not created here. Their text adds template
                            // parameters to the existing element of the same name, and bSkip then
                            // only places that element.
                            case "Class":
                            {
                                string strParent = DiagramParent_Package(VisioShapeName, m_Package);
                                var p = m_ImportForm.m_Repository.GetElementByGuid(strParent);
                                if (p != null)
                                    AddTemplateParameters(shape.Text, p);
                                bSkip = true;
                                ObjectGuid = "";
                                ObjectID = 0;
                                break;
                            }
                            // These kinds are never created; they are only placed as links to an
                            // existing element of the same name.
                            case "Signal":
                            case "Exception":
                                bSkip = true;
                                break;
                            case "Metaclass":
                            case "Utility":
                            case "Component":
                                bSkip = true;
                                break;
                            case "Package":
                            case "Subsystem":
                                bSkip = m_ImportForm.m_bNeedResolveUMLElements ? false : true;
                                // UML Model template handles packages differently
                                break;
                            // Holder shapes set the diagram's swimlane orientation and are not
                            // imported as elements.
                            case "Vertical holder":
                                EADiagram.SwimlaneDef.Orientation = SwimlaneOrientationType.soVertical;
                                bSkip = true;
                                break;
                            case "Horizontal holder":
                                EADiagram.SwimlaneDef.Orientation = SwimlaneOrientationType.soHorizontal;
                                bSkip = true;
                                break;
                            // Title, separator and list shapes take the same skip path.
                            case "Watermark Title":
                            case "Separator":
                            case "Separator (vertical)":
                            case "Phase List":
                            case "Swimlane List":
                                bSkip = true;
                                break;
                            case "Parameterized Class":
                            {
                                string strParent = DiagramParent_Package(VisioShapeName, m_Package);
                                var p = m_ImportForm.m_Repository.GetElementByGuid(strParent);
                                if (p != null)
                                    AddTemplateParameters(shape.Text, p);
                                bSkip = true;
                                ObjectGuid = "";
                                ObjectID = 0;
                                break;
                            }
                            // Unknown shape types use the template's default element, with the raw
                            // shape type as stereotype.
                            default:
                                sType = m_ImportForm.m_defaultTypeMap[m_VisioTemplate].sDefaultElement;
                                stereo = GlobalUtils.GetVisioShapeType(shape);
                                break;
                        }

                        // sValue is still empty here, so this applies the default type and
                        // stereotype whenever the mapping left sType empty.
                        if (sType == "" && sValue == "")
                        {
                            sType = m_ImportForm.m_defaultTypeMap[m_VisioTemplate].sDefaultElement;
                            stereo = GlobalUtils.GetVisioShapeType(shape);
                        }
                    }

                    // Skipped shapes are not created. Their name, or their text when there is no
                    // Name subshape, is searched in m_Package, and only a matching element gets a
                    // diagram object. Nothing is registered in m_ShapeNameToEAID, so connectors to
                    // such shapes resolve only through name search or the nearest shape.
                    if (bSkip)
                    {
                        if (singleshapeForPackage != "")
                            m_CurrentDocReport.AddEntry(shape, sType, shape.Text, DocReport.ReportEntryType.rtFailure,
                                singleshapeForPackage);
                        if (VisioShapeName == "")
                            VisioShapeName = shape.Text;
                        string strParent = DiagramParent_Package(VisioShapeName, m_Package);
                        var p = m_ImportForm.m_Repository.GetElementByGuid(strParent);
                        if (p != null)
                            CreateDiagramObject(shape, p, EADiagram, DocumentColours, Seq);
                        // DiagramParent_Package leaves its match in these fields; they are cleared
                        // so later searches start empty.
                        ObjectGuid = "";
                        ObjectID = 0;
                        return;
                    }

                    // Name, notes and stereotype depend on the type chosen above: t becomes the
                    // notes and sValue the element name.
                    if (sType != "")
                    {
                        // A Note keeps its text as notes, with carriage return and line feed line
                        // breaks, and gets no name.
                        if (sType == "Note")
                        {
                            sValue = "";
                            t = shape.Text.Replace("\n", "\r\n");
                        }
                        else if (sType == "Constraint")
                        {
                            sValue = "";
                            // For a constraint, the first line is the stereotype and the second
                            // line the notes, so {inv} followed by x>0 gives stereotype {inv} and
                            // notes x>0. Lines after the second are dropped, and a single-line
                            // text becomes the notes.
                            string[] d = shape.Text.Split('\n');
                            if (d.Length > 1)
                            {
                                stereo = d[0];
                                t = d[1].Replace("\n", "\r\n");
                            }
                            else
                                t = shape.Text.Replace("\n", "\r\n");
                        }
                        else if (sType == "Class" && stereo == "Table")
                        {
                            // A table's name is the text of its first subshape.
                            sValue = shape.Shapes[1].Text;
                            t = shape.Text.Replace("\n", "\r\n");
                        }
                        else if (sType == "Text")
                        {
                            sValue = "";

                            t = shape.Text.Replace("\r\n", "\n");
                            t = shape.Text.Replace("\n", "\r\n");
                            // Replaces each field placeholder character (U+FFFC) in the text with
                            // the matching text-field value, so the note shows the evaluated text.
                            // Fields are consumed in row order and the scan stops at the first
                            // missing cell or when no placeholder is left.
                            short section = (short)VisSectionIndices.visSectionTextField;
                            short row = 0;
                            short column = 0;
                            int spos = 0;

                            foreach (Shape shp in shape.Shapes)
                            {
                                while (shp.get_CellsSRCExists(section, row, column, 0) != 0)
                                {
                                    var cll = shp.get_CellsSRC(section, row, column);
                                    if (cll == null)
                                    {
                                        break;
                                    }

                                    while (spos < t.Length)
                                    {
                                        if (t[spos] == 65532) // UserDefinedCell Char length is 1
                                        {
                                            break;
                                        }

                                        spos++;
                                    }

                                    if (spos == t.Length)
                                    {
                                        break;
                                    }

                                    // The field's formatted value replaces the placeholder, and
                                    // spos moves past the inserted text so placeholders inside it
                                    // are not replaced again. Rev followed by a placeholder, with
                                    // a field value of 3, becomes Rev 3.
                                    string udcValue = cll[(object)VisUnitCodes.visNoCast];
                                    t = t.Substring(0, spos) + udcValue + t.Substring(spos + 1);
                                    spos = spos + udcValue.Length;
                                    row = (short)(row + 1);
                                }
                            }
                        }
                        else if (shapeType == "Classifier Role" || shapeType == "Multi-Object")
                        {
                            // Classifier roles and multi-objects take their name from the subshape
                            // called Object.
                            sValue = shape.Shapes["Object"].Text;
                        }
                        else if (shapeType == "Entity" || shapeType == "View")
                        {
                            if (shape.Shapes != null)
                            {
                                int cnt = shape.Shapes.Count;
                                if (cnt > 0)
                                    // for tables, the first subshape of the UML SQLTable is assumed to be the Name subshape.
                                    sValue = shape.Shapes[1].Text;
                            }
                        }
                        else if (shape.Text != "")
                        {
                            // Otherwise the text, with line breaks turned into spaces, is the
                            // name, and a leading « » part becomes the stereotype. In «actor»Clerk
                            // the » is at index 6, so the stereotype is actor and the name is
                            // Clerk.
                            sValue = shape.Text.Replace("\n", " ");
                            int i = sValue.LastIndexOf("»");
                            if (i > 0)
                            {
                                stereo = sValue.Substring(1, i - 1);
                                sValue = sValue.Substring(i + 1).TrimStart(' ').TrimEnd(' ');
                            }

                            // When only a stereotype was written and UML elements are resolved,
                            // the Name subshape text is used as the name instead.
                            if (sValue.Trim() == "" && m_ImportForm.m_bNeedResolveUMLElements)
                                sValue = GetName(shape);
                        }
                        else
                            sValue = GetName(shape);

                        // From Visio version 14 on, StartEvent, EndEvent and IntermediateEvent
                        // shapes glued to a two-dimensional shape already registered in
                        // m_ShapeNameToEAID become embedded elements of that shape's element.
                        // newObj is then set, so the ordinary AddNew below is skipped and only the
                        // stereotype, subtype and notes are applied to the embedded element.
                        if (m_ImportForm.m_VisioAppVersion >= 14)
                        {
                            Array arrGluedShapes = shape.GluedShapes(
                                VisGluedShapesFlags.visGluedShapesAll2D,
                                string.Empty, null);
                            if (arrGluedShapes != null && arrGluedShapes.Length > 0)
                            {
                                // Only the first glued two-dimensional shape is considered.
                                int glueSourceShapeId = Convert.ToInt32(arrGluedShapes.GetValue(0).ToString());
                                var glueSouceShape = VisioPage.Shapes.get_ItemFromID(glueSourceShapeId);
                                if (glueSouceShape != null &&
                                    (sType == "StartEvent" || sType == "EndEvent" || sType == "IntermediateEvent"))
                                {
                                    // Lane
                                    if (m_ShapeNameToEAID.ContainsKey(glueSouceShape.NameU))
                                    {
                                        var glueElement =
                                            m_ImportForm.m_Repository.GetElementByID(
                                                m_ShapeNameToEAID[glueSouceShape.NameU]);
                                        if (glueElement != null)
                                        {
                                            newObj = (Element)glueElement.EmbeddedElements.AddNew(sValue, sType);
                                            newObj.ParentID = m_ShapeNameToEAID[glueSouceShape.NameU];
                                            Array.Resize(ref m_EAEmbededElements, m_EAEmbededElements.Length + 1);
                                            m_EAEmbededElements[m_EAEmbededElements.Length - 1] = newObj.ElementID;
                                        }
                                    }
                                }
                            }
                        }


                        // With UML resolution on, a Package becomes a child package of m_Package
                        // and is placed on the diagram through its element. The method returns
                        // before registration, so the package is not in m_ShapeNameToEAID or in
                        // the new-element list.
                        if (m_ImportForm.m_bNeedResolveUMLElements && sType == "Package")
                        {
                            newPackage = (Package)m_Package.Packages.AddNew(sValue, sType);
                            newPackage.Update();
                            if (newPackage.Element != null) // Quietly ignore any newPackage objects that failed to be created
                                CreateDiagramObject(shape, newPackage.Element, EADiagram, DocumentColours, Seq);
                            return;
                        }

                        string strParent;
                        // For the UML model template, an existing element whose name matches the
                        // shape is reused instead of creating a new one.
                        if (m_VisioTemplate == "UMLMOD")
                        {
                            strParent = DiagramParent_Package(VisioShapeName, m_Package);
                            newObj = m_ImportForm.m_Repository.GetElementByGuid(strParent);
                        }


                        if (sType == "Lifeline")
                            sType = "Sequence";
                        // An element is added only when no embedded or existing element was found
                        // above.
                        if (newObj == null)
                        {
                            newObj = (Element)m_Package.Elements.AddNew(sValue, sType);
                        }

                        // Subtype is written only when the mapping gave a non-zero value, and
                        // notes only when text was derived.
                        newObj.Stereotype = stereo;
                        if (subtype != 0)
                        {
                            newObj.Subtype = subtype;
                        }

                        if (t != "")
                        {
                            newObj.Notes = t;
                        }

                        newObj.Update();
                        // Get the object safely by ID
                        newObj = m_ImportForm.m_Repository.GetElementByID(newObj.ElementID);

                        // Templates other than the UML model apply the fixed tagged values
                        // configured for the master: a tag with the same name is updated, and
                        // otherwise a new one is added.
                        if (m_VisioTemplate != "UMLMOD")
                        {
                            // Handle customized tagged values

                            string sTagValue = "";
                            if (m_ImportForm.m_MasterToEATypeMap.ContainsKey(shapeType))
                            {
                                foreach (string sTag in m_ImportForm.m_MasterToEATypeMap[shapeType]
                                             .m_customizedTaggedValues.Keys)
                                {
                                    sTagValue = m_ImportForm.m_MasterToEATypeMap[shapeType].m_customizedTaggedValues[
                                        sTag];
                                    bool bSet = false;
                                    foreach (TaggedValue ev in newObj.TaggedValuesEx)
                                    {
                                        if (ev != null)
                                        {
                                            if (ev.Name == sTag)
                                            {
                                                ev.Value = sTagValue;
                                                ev.Update();
                                                bSet = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!bSet)
                                    {
                                        TaggedValue ev = (TaggedValue)newObj.TaggedValuesEx.AddNew(sTag, sTagValue);
                                        ev.Update();
                                    }
                                }
                            }
                        }

                        // BPMN shapes copy their shape data into tagged values; other Activities
                        // only get their task type.
                        if (m_VisioTemplate == "BPMN")
                        {
                            SetBPMNElementProps(shape, newObj, sType);
                        }
                        else if (sType == "Activity")
                        {
                            List<string> taskTypesArray = new List<string>();
                            taskTypesArray.Add("None");
                            taskTypesArray.Add("Service");
                            taskTypesArray.Add("Receive");
                            taskTypesArray.Add("Send");
                            taskTypesArray.Add("User");
                            taskTypesArray.Add("Script");
                            taskTypesArray.Add("Abstract");
                            taskTypesArray.Add("Manual");
                            taskTypesArray.Add("Instantiating Receive");
                            taskTypesArray.Add("Business Rule");
                            // The task type index is the single character at position 6 of the
                            // cell formula, so a formula INDEX(3,…) gives 3 and the tag becomes
                            // Send. A missing cell or a non-digit there throws into the outer
                            // catch after the element has been saved, and the remaining steps,
                            // including registration and placement, are skipped.
                            string str = shape["Prop.BpmnTaskType"].FormulaU.ToString();
                            string str1 = str[6].ToString();
                            int t1 = Convert.ToInt32(str1);
                            str = taskTypesArray[t1].ToString();

                            try
                            {
                                // Every tagged value is saved, but only taskType receives the new
                                // value.
                                foreach (TaggedValue ev in newObj.TaggedValues)
                                {
                                    if (ev.Name == "taskType" || ev.Name == "taskType")
                                        ev.Value = str;
                                    ev.Update();
                                    newObj.TaggedValues.Refresh();
                                }
                            }
                            catch (Exception e)
                            {
                                ErrorLogs.LogException(e);
                            }
                        }
                        else if (sType == "EAUML::table")
                        {
                            // Tables get their columns as attributes and the MSAccess gen type;
                            // views only get the gen type.
                            CreateTableAttributes(newObj, shape);
                            newObj.Gentype = "MSAccess";
                            newObj.Update();
                        }
                        else if (sType == "EAUML::view")
                        {
                            newObj.Gentype = "MSAccess";
                            newObj.Update();
                        }


                        //// Detect whether an element has the appearance of a container and then make it a container topologically

                        Array arr = shape.MemberOfContainers;
                        // The element's parent becomes the first enclosing container registered in
                        // m_ShapeNameToEAID. Separator and swimlane containers are ignored. For a
                        // Swimlane List, the name looked up is that of the list's own container,
                        // stopping at a CFF Container or else taking the last one. The parent is
                        // set only if the element has none yet, and Group containers never become
                        // parents.
                        for (int k = 0; k < arr.Length; k++)
                        {
                            int i = -1;
                            var shp = VisioPage.Shapes.get_ItemFromID(Convert.ToInt32(arr.GetValue(k)));
                            string str = "";
                            if (shp != null)
                                str = shp.NameU;
                            string strCutBeforeDot = str;
                            if ((i = strCutBeforeDot.IndexOf('.')) > 0)
                                strCutBeforeDot = strCutBeforeDot.Substring(0, i);

                            if (strCutBeforeDot == "Separator" || strCutBeforeDot == "Separator (vertical)" ||
                                strCutBeforeDot == "Swimlane" || strCutBeforeDot == "Swimlane (vertical)")
                                continue;
                            if (strCutBeforeDot == "Swimlane List")
                            {
                                Array laneContainers = shp.MemberOfContainers;
                                // Swimlane lists can contain the CFF Container object placed at the end indicated by MemberOfContainers.Count = 2
                                if (laneContainers != null && laneContainers.Length > 0)
                                {
                                    for (int j = 0; j < laneContainers.Length; j++)
                                    {
                                        str = VisioPage.Shapes
                                            .get_ItemFromID(Convert.ToInt32(laneContainers.GetValue(j))).NameU;
                                        if (str.Length >= 13 && str.Substring(0, 13) == "CFF Container")
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            int i1 = FindEAID(str);
                            if (newObj.ParentID == 0 && strCutBeforeDot != "" && strCutBeforeDot != "Group" &&
                                i1 != 0)
                            {
                                newObj.ParentID = i1;
                                newObj.Update();
                                break;
                            }
                        }

                        // Only newly created elements are collected here; ImportDiagram moves them
                        // with the diagram when it changes package.
                        System.Array.Resize<Element>(ref this.m_DiagramsNonUMLElements,
                            this.m_DiagramsNonUMLElements.Length + 1);
                        this.m_DiagramsNonUMLElements[this.m_DiagramsNonUMLElements.Length - 1] = newObj;
                    }
                    else
                    {
                        Debug.Print("Can't create suitable element for: " + shape.NameU);
                    }
                }
                else
                {
                    // Reused element: its package use is counted so ImportDiagram can move the
                    // diagram into the package that holds most of the reused elements.
                    newObj = m_ImportForm.m_Repository.GetElementByID(UEAID);
                    if (newObj.Type == "Class" && newObj.Stereotype == "interface")
                    {
                        // Interfaces imported from VP as a Class with <<interface>> stereotype need to be corrected
                        newObj.Type = "Interface";
                        newObj.Update();
                    }

                    sValue = newObj.Name;
                    sType = newObj.Type;
                    createdPackage = newObj.Name;
                    bool gd1 = false;
                    // Increments the entry for the element's package, or appends one with count 1.
                    // For packages 7, 9 and 7 in turn, the result is a count of 2 for package 7
                    // and 1 for package 9.
                    for (int j = 0; j < m_PackagesDiagramElementsCount.Length; j++)
                    {
                        if (m_PackagesDiagramElementsCount[j].PackageID == newObj.PackageID)
                        {
                            m_PackagesDiagramElementsCount[j].Count++;
                            gd1 = true;
                            break;
                        }
                    }

                    if (!gd1)
                    {
                        System.Array.Resize<PackageUseCount>(ref this.m_PackagesDiagramElementsCount,
                            this.m_PackagesDiagramElementsCount.Length + 1);
                        this.m_PackagesDiagramElementsCount[this.m_PackagesDiagramElementsCount.Length - 1].Count = 1;
                        this.m_PackagesDiagramElementsCount[this.m_PackagesDiagramElementsCount.Length - 1].PackageID =
                            newObj.PackageID;
                    }
                }

                // Otherwise we have an existing reference (GUID) to the
                //                            core EA element already; default is to then sent the diagram object to point to the existing one

                int index = 0;
                // Swimlanes become lanes of the EA diagram rather than objects.
                // m_DiagramSwimlanePositions stays sorted by left edge, and each new lane is
                // inserted before the first lane whose left edge is greater, with its width in
                // diagram units. With lanes at 0 and 600, a lane whose left edge is 300 goes to
                // index 1, giving 0, 300, 600.
                bool bIsSwimlane = false;
                if (sType == "Swimlane")
                {
                    // Insert swimlane (EA only) in the diagram
                    {
                        // The extents in drawing coordinates give the lane width: a lane from 0 to
                        // 2.5 converts to 0 and 300, a width of 300.
                        shape.BoundingBox((short)((int)VisBoundingBoxArgs.visBBoxDrawingCoords |
                                                  (int)VisBoundingBoxArgs.visBBoxExtents), out var left, out var bottom,
                            out var right, out var top);
                        int l = TranslatePointX(left);
                        int r = TranslatePointX(right);
                        int topY = TranslatePointY(top);
                        int bottomY = TranslatePointY(bottom);
                        foreach (int i in m_DiagramSwimlanePositions)
                        {
                            if (i > l)
                            {
                                EADiagram.SwimlaneDef.Swimlanes.Insert(index, sValue, r - l);
                                EADiagram.Update();
                                Debug.Print(sValue + ": " + (r - l).ToString());
                                // The left edge is inserted at the same index as the lane, which
                                // keeps the positions array aligned with the diagram's lane order.
                                m_DiagramSwimlanePositions = m_DiagramSwimlanePositions.Take(index).Concat(new[] { l }).Concat(m_DiagramSwimlanePositions.Skip(index)).ToArray();
                                bIsSwimlane = true;
                                break;
                            }
                            else
                                index++;
                        }

                        // A lane further right than all earlier lanes is appended.
                        if (!bIsSwimlane)
                        {
                            EADiagram.SwimlaneDef.Swimlanes.Add(sValue, r - l);
                            EADiagram.Update();
                            Debug.Print(sValue + ": " + (r - l).ToString());
                            Array.Resize(ref m_DiagramSwimlanePositions, m_DiagramSwimlanePositions.Length + 1);
                            m_DiagramSwimlanePositions[m_DiagramSwimlanePositions.Length - 1] = l;
                        }
                    }
                }
                else
                {
                    {
                        // Otherwise a normal diagram element or package
                        if (newObj == null)
                        {
                            // An element that could not be created or found is only warned about
                            // and is not placed.
                            AddWarning("Can't create element or package", shape);
                            return;
                        }

                        // FindEAID uses this registration under the shape's name when connectors
                        // and later shapes resolve this shape.
                        m_ShapeNameToEAID.Add(shape.Name, newObj.ElementID);

                        if (newObj != null)
                        {
                            var diagObject = CreateDiagramObject(shape, newObj, EADiagram, DocumentColours, Seq);
                            // Each hyperlink becomes a Text element of subtype 19, named by its
                            // address, with the description as alias. It is placed 40 units to the
                            // right of the object, 170 wide and 20 high, and joined to the element
                            // by a NoteLink. If the diagram object could not be made, reading its
                            // edges throws into the catch below.
                            if (shape.Hyperlinks.Count > 0)
                            {
                                foreach (Hyperlink hlink in shape.Hyperlinks)
                                {
                                    var el1 = (Element)m_Package.Elements.AddNew(hlink.Address, "Text");
                                    el1.Subtype = 19;
                                    el1.Alias = hlink.Description;
                                    el1.Update();
                                    var dObj = (DiagramObject)EADiagram.DiagramObjects.AddNew("", "");
                                    dObj.ElementID = el1.ElementID;
                                    dObj.left = diagObject.right + 40;
                                    dObj.right = diagObject.right + 210;
                                    dObj.top = diagObject.top;
                                    dObj.bottom = diagObject.top - 20;
                                    dObj.Update();
                                    var conn1 = (EA.Connector)newObj.Connectors.AddNew("", "NoteLink");
                                    conn1.SupplierID = el1.ElementID;
                                    conn1.Update();
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception e)
            {
                // Failures are logged and reported against the shape; anything created before the
                // failure stays in the repository.
                ErrorLogs.LogException(e);
                Debug.Print(e.Message);
                m_CurrentDocReport.AddEntry(shape, sType, shape.Text, DocReport.ReportEntryType.rtFailure, e.Message);
            }
        }


        /// <summary>
        /// Places elem on the diagram at the position of shape and returns the diagram object, or
        /// null if anything throws. First, compartment subshapes named Parameters, Attributes and
        /// Operations are parsed into attributes, template parameters and operations. Then the
        /// shape's rectangle is recorded in m_ShapeRects for the note-link pass, and the fill, line
        /// and text colours, plus the font for Text elements, go into the object's style.
        /// </summary>
        private DiagramObject CreateDiagramObject(Shape shape, Element elem, Diagram diag, Colors DocumentColours,
            int Seq)
        {
            DiagramObject dobj;
            try
            {
                var parentD = m_ImportForm.m_Repository.GetDiagramByID(diag.DiagramID);
                var newObj = elem;
                TaggedValue tag;
                Element newE;
                {
                    if (shape.Shapes.Count != 0)
                    {
                        foreach (Shape shp in shape.Shapes)
                        {
                            if (shp.Name == "Parameters" && shp.Text != "")
                            {
                                string txt = shp.Text;
                                // Parameters text that differs from the shape text becomes
                                // attributes, except on Utility and Metaclass shapes, whose
                                // parameters become template parameters.
                                if (shape.Text != txt && !shape.Name.Contains("Utility") &&
                                    !shape.Name.Contains("Metaclass"))
                                    AttributeAdd(newObj, txt);
                                else if (shape.Name.Contains("Metaclass") || shape.Name.Contains("Utility"))
                                    TempltAdd(newObj, txt);
                            }
                            else if (shp.Name == "Attributes" && shp.Text != "")
                            {
                                string txt = shp.Text;
                                AttributeAdd(newObj, txt);
                            }
                            else if (shp.Name == "Operations" && shp.Text != "" && shape.Name.Contains("Data Type"))
                            {
                                // Operations are read only for Data Type shapes.
                                OpptnAdd(newObj, shp.Text);
                            }
                        }
                    }
                }

                m_ImportForm.m_Repository.Models.Refresh();
                // The element is fetched again by GUID after the refresh, so its template
                // parameter count includes the parameters just added.
                newE = m_ImportForm.m_Repository.GetElementByGuid(newObj.ElementGUID);
                // Basic geometric stereotypes get their fill and nameVisible tagged values
                // switched on, when those tags exist.
                if (elem.Stereotype == "circle" || elem.Stereotype == "rectangle" || elem.Stereotype == "square" ||
                    elem.Stereotype == "roundrect")
                {
                    tag = elem.TaggedValues.GetByName("fill");
                    if (tag != null)
                    {
                        tag.Value = "true";
                        tag.Update();
                    }
                    tag = elem.TaggedValues.GetByName("nameVisible");
                    if (tag != null)
                    {
                        tag.Value = "true";
                        tag.Update();
                    }
                    elem.Update();
                }

                var objType = elem.Type;
                var stereo = elem.Stereotype;
                dobj = null;

                double HPG = 0, VPG = 0, HPGL = 0, t = 0;
                int k;
                int n;
                int m;
                // The box is taken from the whole shape, except for shapes whose universal name
                // contains Class or whose element has template parameters; those use the Name
                // subshape's drawing extents. The exact master names Signal Send and Signal
                // Receipt always use the whole shape. BoundingBox returns left, bottom, right and
                // top in that order.
                if (shape.Master != null && (shape.Master.Name == "Signal Send" || shape.Master.Name == "Signal Receipt"))
                {
                    shape.BoundingBox((short)VisBoundingBoxArgs.visBBoxUprightWH, out HPG, out VPG, out HPGL, out t);
                }
                else
                {
                    if (shape.NameU.ToString().Contains("Class") ||
                        newE.TemplateParameters.Count > 0)
                    {
                        shape.Shapes["Name"].BoundingBox((short)((int)VisBoundingBoxArgs.visBBoxDrawingCoords |
                                                                 (int)VisBoundingBoxArgs.visBBoxExtents),
                            out HPG, out VPG, out HPGL, out t);
                    }
                    else
                    {
                        shape.BoundingBox((short)VisBoundingBoxArgs.visBBoxUprightWH, out HPG, out VPG, out HPGL, out t);
                    }
                }

                // k and m are the left and right edges, and n and z the top and bottom, in diagram
                // units.
                k = TranslatePointX(HPG);
                m = TranslatePointX(HPGL);
                n = TranslatePointY(t);
                int z = TranslatePointY(VPG);
                // A zero-height box is made 26 units tall, so the object is never flat. With page
                // height 11 and top and bottom both at 2, both convert to -1080 and the top
                // becomes -1054.
                if (n == z)

                    n = n + 26;

                // Synchronization bars that are taller than wide get subtype 1.
                if (elem.Type == "Synchronization" && m - k < n - z)
                {
                    elem.Subtype = 1;
                    elem.Update();
                }

                {
                    // The record keeps Visio coordinates, not diagram units, together with the
                    // shape ID, name and EA type that the note-link pass matches on.
                    int indx = m_ShapeRects.Length;
                    Array.Resize(ref m_ShapeRects, indx + 1);
                    m_ShapeRects[indx] = default(ShapeRect);
                    m_ShapeRects[indx].Left_Renamed = HPG;
                    m_ShapeRects[indx].Bottom = VPG;
                    m_ShapeRects[indx].Right_Renamed = HPGL;
                    m_ShapeRects[indx].Top = t;
                    m_ShapeRects[indx].ObjectID = elem.ElementID;
                    m_ShapeRects[indx].ShapeID = shape.ID;
                    m_ShapeRects[indx].ShapeName = shape.Name;
                    m_ShapeRects[indx].EAType = objType;
                    dobj = (DiagramObject)diag.DiagramObjects.AddNew("", "");
                    dobj.ElementID = elem.ElementID;
                    dobj.left = TranslatePointX(HPG);
                    dobj.right = TranslatePointX(HPGL);
                    dobj.top = n;
                    dobj.bottom = z;
                    // Seq is the descending sequence number that ImportDiagram assigns by shape
                    // area.
                    dobj.Sequence = Seq;
                    ProgressTitle("Creating EA element: " + objType + " - " + shape.Text + "... at (" +
                                  dobj.left.ToString() + "," + dobj.top.ToString() + ")" + "-(" +
                                  dobj.right.ToString() + "," + dobj.bottom.ToString() + ")");
                    // The report shows the type, followed by the stereotype in guillemets when
                    // there is one.
                    string st;
                    if (stereo == "")
                        st = objType;
                    else
                        st = objType + " «" + stereo + "»";
                    m_CurrentDocReport.AddEntry(shape, st, elem.Name, DocReport.ReportEntryType.rtElement, "");

                    // Also apply custom styling
                    int sx = (int)shape["FillForegnd"].ResultIU;
                    // The colour cells are used as indexes into the document's colour table and
                    // are applied only when the index is inside the table. A white or black fill
                    // is left at the default, as are black text and black lines; other colours are
                    // written as palette entries.
                    int lc = (int)shape["LineColor"].ResultIU;
                    int txtC = (int)shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0,
                        (short)VisCellIndices.visCharacterColor).ResultIU;
                    string style = "";
                    Color sc = null;
                    if (DocumentColours.Count > sx)
                    {
                        sc = DocumentColours[sx];
                        if (sc.Red != 255 || sc.Green != 255 || sc.Blue != 255)
                            if (sc.Red != 0 || sc.Green != 0 || sc.Blue != 0)
                                style = style + "BCol=" + sc.PaletteEntry + ";";
                    }

                    if (DocumentColours.Count > txtC)
                    {
                        sc = DocumentColours[txtC];
                        if (sc.Red != 0 || sc.Green != 0 || sc.Blue != 0)
                            style = style + "BFol=" + sc.PaletteEntry + ";";
                    }

                    if (DocumentColours.Count > lc)
                    {
                        sc = DocumentColours[lc];
                        if (sc.Red != 0 || sc.Green != 0 || sc.Blue != 0)
                            style = style + "LCol=" + sc.PaletteEntry + ";";
                    }


                    // Also set font for text elements
                    string fonts = "";
                    // Font settings are written only for Text elements: face name from the font
                    // index, size, bold and italic. Arial and size 160 are used when a cell
                    // reference is null.
                    if (objType == "Text")
                    {
                        fonts = "font=";
                        Cell c0 = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0,
                            (short)VisCellIndices.visCharacterFont);
                        Cell c7 = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0,
                            (short)VisCellIndices.visCharacterSize);
                        Cell c2 = shape.get_CellsSRC((short)VisSectionIndices.visSectionCharacter, 0,
                            (short)VisCellIndices.visCharacterStyle);
                        if (c0 != null)
                        {
                            int i = (int)c0.ResultIU;
                            fonts = fonts + m_ImportForm.GetFaceName(i) + ";";
                        }
                        else
                            fonts += "Arial;";

                        if (c7 != null)
                        {
                            // The size is converted like an x coordinate and multiplied by 10, so
                            // 0.25 becomes 30 and then 300.
                            int i = TranslatePointX(c7.ResultIU) * 10;
                            fonts = fonts + "fontsz=" + i + ";";
                        }
                        else
                            fonts += "fontsz=160;";

                        // Style bit 1 is bold and bit 2 is italic.
                        if (c2 != null)
                        {
                            short i = (short)c2.ResultIU;
                            if ((i & 1) != 0)
                                fonts += "bold=1;";
                            else
                                fonts += "bold=0;";
                            if ((i & 1) != 0)
                                fonts += "bold=1;";
                            else
                                fonts += "bold=0;";
                            if ((i & 2) != 0)
                                fonts += "italic=1;";
                            else
                                fonts += "italic=0;";
                        }

                        fonts += "ul=0;charset=0;pitch=34;";
                    }

                    dobj.Style = style + fonts;

                    dobj.Update();
                    diag.Update();
                    return dobj;
                }
            }
            catch (Exception)
            {
                // Any failure yields null, so callers that read the edges of the result must
                // expect it.
                return null;
            }
        }


        /// <summary>
        /// Copies a BPMN shape's data rows into tagged values of elem. Each non-empty row is mapped
        /// by its name, without the Prop. prefix, through m_VisioPropToEATaggedValueMap, and
        /// unmapped rows are skipped. Some values are converted to EA wording, and the name mapping
        /// sets the element name. Message, signal and error references create or reuse separate
        /// elements and store their GUIDs. Rows are visited in order while a value cell exists.
        /// </summary>
        private void SetBPMNElementProps(Shape shape, Element elem, string sType)
        {
            short row = 0;
            while (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionProp, row, (short)VisCellIndices.visCustPropsValue, 0) != 0)
            {
                Cell cel = shape.get_CellsSRC((short)VisSectionIndices.visSectionProp, row,
                    (short)VisCellIndices.visCustPropsValue);
                // The row counter advances before the row is used, so every continue below moves
                // on; the message branch reads further rows from this counter.
                row = (short)(row + 1);
                if (cel != null)
                {
                    string sValue = cel[(object)VisUnitCodes.visNoCast];
                    if (sValue == "")
                    {
                        continue;
                    }

                    // Line breaks are removed, and true or false in any case become lower case.
                    sValue = sValue.Replace("\r\n", "");
                    sValue = sValue.Replace("\n", "");
                    if (sValue.ToLower() == "false" || sValue.ToLower() == "true")
                        sValue = sValue.ToLower();
                    // Row names start with Prop., and those five characters are removed here, so
                    // Prop.BpmnAdHoc becomes BpmnAdHoc. Shorter names are skipped.
                    string sRow = cel.Name;
                    if (sRow.Length > 5)
                        sRow = sRow.Remove(0, 5);
                    else
                        continue;

                    string sEAProp;
                    if (m_ImportForm.m_VisioPropToEATaggedValueMap.ContainsKey(sRow))
                        sEAProp = m_ImportForm.m_VisioPropToEATaggedValueMap[sRow];
                    else
                        continue;
                    switch (sRow)
                    {
                        // A test time of Before becomes true; anything else becomes false.
                        case "BpmnTestTime":
                            if (sValue == "Before")
                                sValue = "true";
                            else
                                sValue = "false";
                            break;
                        // Parallel ordering becomes false; anything else becomes true.
                        case "BpmnMI_Ordering":
                            if (sValue == "Parallel")
                                sValue = "false";
                            else
                                sValue = "true";
                            break;
                        // When the element has a loopCharacteristics tag other than MultiInstance,
                        // the value is dropped and no tag is written.
                        case "BpmnMI_Condition_ExpressionBody":
                            TaggedValue tv = (TaggedValue)elem.TaggedValues.GetByName("loopCharacteristics");
                            if (tv != null && tv.Value != "MultiInstance")
                                // expected tagged value label for BpmnMI_Condition_ExpressionBody is loopcondition
                                sValue = "";
                            break;
                        // On MultiInstance loops the loop counter goes to loopCardinality instead
                        // of its mapped tag.
                        case "BpmnLoopCounter":
                            tv = (TaggedValue)elem.TaggedValues.GetByName("loopCharacteristics");
                            if (tv != null && tv.Value == "MultiInstance")
                                sEAProp = "loopCardinality";
                            break;
                        // When the element has a loopCharacteristics tag other than Standard, the
                        // loop condition is dropped.
                        case "BpmnLoopCondition_ExpressionBody":
                            tv = (TaggedValue)elem.TaggedValues.GetByName("loopCharacteristics");
                            if (tv != null && tv.Value != "Standard")
                                // expected tagged value label for BpmnLoopCondition_ExpressionBody is loopcharacteristics
                                sValue = "";
                            break;
                        // A Reference subprocess becomes true; anything else becomes false.
                        case "BpmnSubProcessType":
                            if (sValue == "Reference")
                                sValue = "true";
                            else
                                sValue = "false";
                            break;
                        // 1 or true become true; anything else becomes false.
                        case "BpmnAdHoc":
                            if (sValue == "1" || sValue == "true")
                                sValue = "true";
                            else
                                sValue = "false";
                            break;
                        // A message reference reuses or creates a Message element by name and
                        // stores its GUID. The following rows whose names start with
                        // Prop.BpmnMessageRef_ fill in the details for a new item definition.
                        case "BpmnMessageRef_Name":
                            if (sValue != "")
                            {
                                Element elemMessage =
                                    CreateElement(sValue, "BPMN2.0::Message", "");
                                sValue = elemMessage.ElementGUID;
                                MessageStruct ms = new MessageStruct();

                                // update properties
                                Element elemMessageCD = null;
                                // The inner loop continues from the outer counter and stops at the
                                // first row that does not belong to the message. That row is not
                                // skipped, so the outer loop handles it next; the rows read here
                                // are not mapped individually.
                                while (shape.get_CellsSRCExists((short)VisSectionIndices.visSectionProp, row, (short)VisCellIndices.visCustPropsValue, 0) != 0)
                                {
                                    Cell myCell = shape.get_CellsSRC((short)VisSectionIndices.visSectionProp, row,
                                        (short)VisCellIndices.visCustPropsValue);
                                    if (myCell != null)
                                    {
                                        string Value = myCell[(object)VisUnitCodes.visNoCast];
                                        switch (myCell.Name)
                                        {
                                            case "Prop.BpmnMessageRef_Properties_Name":
                                                ms.sName = Value;
                                                break;
                                            case "Prop.BpmnMessageRef_Properties_Value_ExpressionBody":
                                                ms.sContent = Value;
                                                break;
                                            case "Prop.BpmnMessageRef_FromRef_ParticipantType":
                                                ms.sFromType = Value;
                                                break;
                                            case "Prop.BpmnMessageRef_FromRef_RoleRef":
                                                ms.sFromRole = Value;
                                                break;
                                            case "Prop.BpmnMessageRef_FromRef_EntityRef":
                                                ms.sFromEntity = Value;
                                                break;
                                            case "Prop.BpmnMessageRef_ToRef_ParticipantType":
                                                ms.sToType = Value;
                                                break;
                                            case "Prop.BpmnMessageRef_ToRef_RoleRef":
                                                ms.sToRole = Value;
                                                break;
                                            case "Prop.BpmnMessageRef_ToRef_EntityRef":
                                                ms.sToEntity = Value;
                                                break;
                                        }

                                        if (!myCell.Name.StartsWith("Prop.BpmnMessageRef_"))
                                            break;
                                    }

                                    row = (short)(row + 1);
                                }

                                // elemMessageCD is always null at this point, so each message
                                // reference adds a new itemDefinition class named by the
                                // BpmnMessageRef_Properties_Name row.
                                if (elemMessageCD == null)
                                {
                                    elemMessageCD = (Element)m_Package.Elements.AddNew(ms.sName, "Class");
                                    elemMessageCD.Stereotype = "BPMN2.0::itemDefinition";
                                    elemMessageCD.Update();
                                }

                                // The description starts from the BPMN.MessageLetter template, and
                                // #TO#, #CONTENT# and #FROM# are filled in. For a To type of Role
                                // with role Clerk, #TO# becomes Clerk; with no usable recipient it
                                // becomes Whom Related With. #FROM# is left as it is when no
                                // sender is set.
                                string sMessageDescr =
                                    m_ImportForm.m_SpecifiedValueMap["BPMN.MessageLetter"];
                                if (ms.sToType == "Role" && ms.sToRole != "")
                                    sMessageDescr =
                                        sMessageDescr.Replace("#TO#", ms.sToRole);
                                else if (ms.sToType == "Entity" && ms.sToEntity != "")
                                    sMessageDescr =
                                        sMessageDescr.Replace("#TO#", ms.sToEntity);
                                else
                                    sMessageDescr = sMessageDescr
                                        .Replace("#TO#", "Whom Related With");
                                if (ms.sContent != "")
                                    sMessageDescr =
                                        sMessageDescr.Replace("#CONTENT#", ms.sContent);
                                if (ms.sFromType == "Role" && ms.sFromRole != "")
                                    sMessageDescr =
                                        sMessageDescr.Replace("#FROM#", ms.sFromRole);
                                else if (ms.sFromType == "Entity" && ms.sFromEntity != "")
                                    sMessageDescr =
                                        sMessageDescr.Replace("#FROM#", ms.sFromEntity);

                                // The definition is marked as Information, and the description
                                // goes into the notes of its documentation tag, when those tags
                                // exist.
                                TaggedValue tvDoc = (TaggedValue)elemMessageCD.TaggedValuesEx
                                    .GetByName("itemKind");
                                if (tvDoc != null)
                                {
                                    tvDoc.Value = "Information";
                                    tvDoc.Update();
                                }

                                tvDoc = (TaggedValue)elemMessageCD.TaggedValuesEx.GetByName("documentation");
                                if (tvDoc != null)
                                {
                                    tvDoc.Notes = sMessageDescr;
                                    tvDoc.Update();
                                }

                                if (elemMessageCD != null)
                                {
                                    // The message's itemRef tag points to the definition's GUID.
                                    tv = (TaggedValue)elemMessage.TaggedValuesEx.GetByName("itemRef");
                                    tv.Value = elemMessageCD.ElementGUID;
                                    tv.Update();
                                }
                            }

                            break;
                        // Signals are reused or created by name, and the tag stores the signal's
                        // GUID.
                        case "BpmnSignalRef":
                            if (sValue != "")
                            {
                                EA.Element elemSignal =
                                    CreateElement(sValue, "BPMN2.0::Signal", "");
                                if (elemSignal != null)
                                    sValue = elemSignal.ElementGUID;
                            }

                            break;
                        // Error codes become elements named ErrorCode plus a number, with the code
                        // as notes; an existing one with the same code is reused. The tag stores
                        // that element's GUID.
                        case "BpmnErrorCode":
                            if (sValue != "")
                            {
                                Element elemError =
                                    CreateElement("ErrorCode", "BPMN2.0::Error", sValue);
                                if (elemError != null)
                                    sValue = elemError.ElementGUID;
                            }

                            break;
                        case "BpmnTaskType":
                            // in this case there are no task props listed bellow
                            if (sValue == "Business Rule")
                                sValue = "BusinessRule";
                            break;
                    }

                    // The name mapping sets the element name. Other values are written to their
                    // tagged value unless they are empty or Inh.
                    if (sEAProp == "name")
                    {
                        elem.Name = sValue.TrimStart(' ');
                        elem.Update();
                    }
                    else if (sEAProp != "" && sValue != "" && sValue != "Inh")
                    {
                        // A failing tagged value lookup is reported against the shape and leaves
                        // mytv null, so nothing is written for this row.
                        object mytv = null;
                        try
                        {
                            mytv = elem.TaggedValuesEx.GetByName(sEAProp);
                        }
                        catch (Exception ex)
                        {
                            ErrorLogs.LogException(ex);
                            m_CurrentDocReport.AddEntry(shape, sType, shape.Text,
                                DocReport.ReportEntryType.rtFailure,
                                "taggedValue \"" + sEAProp + "\": " + ex.Message);
                        }

                        if (mytv != null)
                        {
                            // Loop counts keep the part before the first dot, so 3.0 becomes 3.
                            if (sEAProp == "loopMaximum" || sEAProp == "loopCounter" || sEAProp == "loopCardinality")
                            {
                                int i = sValue.IndexOf(".");
                                if (i > 0) sValue = sValue.Substring(0, i);
                            }

                            TaggedValue val = (TaggedValue)mytv;
                            if (sEAProp == "completionCondition" || sEAProp == "loopCardinality" ||
                                sEAProp == "loopCondition" || sEAProp == "condition" ||
                                sEAProp == "documentation" || sEAProp == "activationCondition" ||
                                sEAProp == "conditionExpression")
                                // data of these kind of props is too big for TaggedValue.Value, 255 simbols only
                                val.Notes = sValue;
                            else
                                val.Value = sValue;
                            val.Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an element in m_Package of the given type, either an existing one or a new one.
        /// With no sValue, an element named sName is reused. With sValue, only one of the elements
        /// named sName without its number whose notes equal sValue is reused, and otherwise a name
        /// numbered past the last match is used, with sValue as its notes. For example, "Error2"
        /// with one non-matching "Error2" becomes "Error4".
        /// </summary>
        private Element CreateElement(string sName, string sType, string sValue)
        {
            string name = sName;
            char[] nums = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            // name is sName without its trailing digits. When there were digits, numbering starts
            // one past them: Error2 gives stem Error and i of 3, and Error gives i of 1. A digit
            // run too long for an int throws OverflowException to the caller.
            name = sName.TrimEnd(nums);
            int i = 1;
            if (name != sName)
                i = Convert.ToInt32(sName.Substring(name.Length)) + 1;
            foreach (Element elem in m_Package.Elements)
            {
                // The type matches either exactly or with a BPMN2.0:: prefix added. Without sValue
                // the full name must match; with sValue only the stem must, so Error, Error1 and
                // Error7 all count.
                if ((sValue == "" ? elem.Name == sName : elem.Name.TrimEnd(nums) == name) && (elem.Type == sType || elem.Type == "BPMN2.0::" + sType))
                {
                    // Every match with different notes raises the number by one, which pushes the
                    // new name past the matches seen.
                    if (sValue == "" || sValue == elem.Notes)
                        return elem;
                    i++;
                }
            }

            // Without sValue the new element takes sName unchanged; with sValue its name is the
            // stem plus i.
            Element newElem = (Element)m_Package.Elements.AddNew(
                sValue == "" ? sName : name + i.ToString(), sType);
            newElem.Notes = sValue;
            newElem.Update();
            return newElem;
        }


        /// <summary>
        /// Adds table columns as attributes, one per line of the table's second subshape text. A
        /// tab separates key flags from the column name: PK at the start sets IsOrdered, and FK
        /// anywhere before the tab sets IsCollection. Pos is the line index, so blank lines leave
        /// gaps. Failures are logged, warned and reported.
        /// </summary>
        private void CreateTableAttributes(Element table, Shape shape)
        {
            try
            {
                EA.Attribute newAttr = null;
                // test for table columns
                if (shape.Shapes != null)
                {
                    if (shape.Shapes.Count >= 2)
                    {
                        // assume that the second shape in the table shape is the columns shape
                        string txt = shape.Shapes[2].Text;
                        txt = txt.Replace("\r\n", "\n");
                        string[] lstCols = txt.Split('\n');
                        for (int i = 0; i < lstCols.Length; i++)
                        {
                            txt = lstCols[i];
                            if (txt == "")
                                continue;
                            // For PK, a tab and OrderID, the attribute is OrderID with IsOrdered
                            // set. A line without a tab, or with the tab first, is used whole as
                            // the name.
                            int pos = txt.IndexOf('\t');
                            if (pos > 0)
                            {
                                newAttr = (Attribute)table.Attributes.AddNew(txt.Substring(pos + 1), "");
                                if (txt.Substring(0, 2) == "PK")
                                    newAttr.IsOrdered = true;
                                if (txt.Substring(0, pos).Contains("FK"))
                                    newAttr.IsCollection = true;
                            }
                            else
                                newAttr = (Attribute)table.Attributes.AddNew(txt, "");

                            newAttr.Pos = i;
                            newAttr.Update();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
                Debug.Print(ex.Message);
                AddWarning("Couldn't create table structure: (" + ex.Message + "): ", shape);
                m_CurrentDocReport.AddEntry(shape, table.Type, shape.Text, DocReport.ReportEntryType.rtFailure,
                    ex.Message);
            }
        }


        /// <summary>
        /// Converts a Visio x value or size from internal units to diagram units by multiplying by
        /// 120 and truncating toward zero, so 2.5 becomes 300.
        /// </summary>
        private int TranslatePointX(double VisioDiagramPos)
        {
            return (int)(VisioDiagramPos * 120);
        }

        /// <summary>
        /// Flips the y axis so that the top of the page is 0 and lower points are more negative:
        /// with page height 11, y of 11 gives 0 and y of 1 gives -1200.
        /// </summary>
        private int TranslatePointY(double VisioDiagramPos)
        {
            return (int)(-(m_PageHeight - VisioDiagramPos) * 120);
        }

        private double GetIntersectPoint(double x1, double y1, double x2, double y2, double x3, double y3, double x4,
            double y4)
        {
            double t1, t2;

            // calculate the distance to intersection point
            double e1 = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
            t1 = ((x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3)) / e1;
            t2 = ((x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3)) / e1;

            // calculate the intersection point
            double ix = x1 + t1 * (x2 - x1);
            double iy = y1 + t1 * (y2 - y1);
            return 0;
        }

        /// <summary>
        /// Exports the Visio document's UML model as XMI through the UML Background Add-on, edits
        /// the exported text and imports it into the package with PackageGuid. Returns false only
        /// when the add-on produced no file. The temporary file is deleted before the export and
        /// again after the import.
        /// </summary>
        public bool ImportDocumentXMI(Visio.Application VisioApp, EA.App EAApp, string PackageGuid, bool Unicode)
        {
            if (!Directory.Exists(Globals.VisioTmpXmlPath)) Directory.CreateDirectory(Globals.VisioTmpXmlPath);
            string filename = Globals.VisioTmpXmlPath + "\\visio_test.xml";

            if (System.IO.File.Exists(filename))
                System.IO.File.Delete(filename);
            string command = "/CMD=400 " + "/XMIFILE=\"" + filename + "\"";

            VisioApp.Addons["UML Background Add-on"].Run(command);

            string file;
            // Whether the export worked is judged only by whether the file exists afterwards.
            if (System.IO.File.Exists(filename))
            {
                using (StreamReader reader = new StreamReader(filename))
                {
                    file = (reader.ReadToEnd());
                }
            }
            else
            {
                return false;
            }

            // remove empty lines
            int endPos = 0;
            // Each line holding < xmi.idref= is cut out, from the character before the match
            // through the next newline, and the search restarts from the beginning. A match with
            // no newline after it stops the loop and stays in place.
            int position = file.IndexOf("< xmi.idref=");
            while (position >= 0)
            {
                endPos = file.IndexOf("\n", position);
                Debug.Assert(endPos > 0, "");
                if (endPos < 0)
                {
                    break;
                }

                file = file.Substring(0, position - 1) + file.Substring(endPos + 1);
                position = file.IndexOf("< xmi.idref=");
            }

            // A DOCTYPE declaration is removed, together with the character just before it, only
            // when it starts after the first character but within the first 100 and closes within
            // 50 characters.
            int DocTypeBeg = file.IndexOf("<!DOCTYPE");
            // remove <!DOCTYPE... line
            if (DocTypeBeg > 0 && DocTypeBeg < 100)
            {
                int DocTypeEnd = file.IndexOf(">", DocTypeBeg);
                if (DocTypeEnd > 0 && DocTypeEnd < DocTypeBeg + 50)
                    file = file.Substring(0, DocTypeBeg - 1) + file.Substring(DocTypeEnd + 1);
            }

            System.IO.File.Delete(filename);
            // The edited text is written back as UTF-16 under the same file name before the
            // import.
            using (StreamWriter myfile = new StreamWriter(filename, false, Encoding.Unicode))
            {
                myfile.Write(file);
            }

            // ImportPackageXMI reads the edited file into the package, and the file is deleted
            // afterwards.
            EAApp.Project.ImportPackageXMI(PackageGuid, filename, 1, 1);
            System.IO.File.Delete(filename);

            return true;
        }

        /// <summary>
        /// Both progress helpers forward to the dialog and drop the message when the dialog is not
        /// set.
        /// </summary>
        private void ProgressTitle(string msg)
        {
            if (m_ImportForm != null) m_ImportForm.ProgressTitle(msg);
        }

        private void Progress(string msg)
        {
            if (m_ImportForm != null) m_ImportForm.Progress(msg);
        }

        /// <summary>
        /// Warnings go to the dialog only when both the dialog and the shape are present, and to
        /// the progress log otherwise. Every warning is also logged, with the shape appended.
        /// </summary>
        private void AddWarning(string Description, Shape shape)
        {
            if (m_ImportForm != null && shape != null) m_ImportForm.AddWarning(Description, shape);
            else Progress("\tWarning: " + Description);
            ErrorLogs.LogUsage(Description + shape);
        }

        /// <summary>
        /// The Name subshape's text serves as the shape's display name in the name searches; shapes
        /// without one give an empty string. Only direct subshapes are checked.
        /// </summary>
        private string GetName(Shape shape)
        {
            foreach (Shape shp1 in shape.Shapes)
            {
                if (shp1.NameU == "Name")
                {
                    return shp1.Text;
                }
            }

            return "";
        }

        /// <summary>
        /// Searches for ParentName below package and returns the GUID of the first package or
        /// element found, or an empty string. The name is cleaned first. Each child package is
        /// checked by name, then its elements and their nested elements by name, and then the child
        /// package is searched recursively; the package's own elements come after all that. A match
        /// leaves its GUID in ObjectGuid and its ID in ObjectID. Only ObjectGuid is reset here, so
        /// callers that read ObjectID reset it themselves.
        /// </summary>
        public string DiagramParent_Package(string ParentName, EA.Package package)
        {
            package = m_ImportForm.m_Repository.GetPackageByGuid(package.PackageGUID);
            // Single-line names lose a «stereotype» prefix, a {…} suffix, any qualifier before the
            // last ::, and a type after a single colon. «interface»IFoo gives IFoo, Stack{T} gives
            // Stack, Pkg::Item gives Item, and obj:Type gives obj.
            string[] arr = ParentName.Split('\n');
            ObjectGuid = "";
            if (arr.Length == 1)
            {
                if (arr[0].Contains("»"))
                {
                    string[] str1 = ParentName.Split('»');
                    ParentName = str1[1].ToString();
                }

                if (ParentName.Contains("{"))
                {
                    string[] parameters = ParentName.Split(new char[] { '{' });
                    ParentName = parameters[0].ToString().TrimStart('\n').TrimEnd('\n');
                }

                if (ParentName.Contains("::"))
                {
                    string[] result = ParentName.Split(new char[] { ':' });
                    ParentName = result[result.Length - 1].ToString();
                }

                if (ParentName.Contains(":"))
                {
                    string[] name = ParentName.Split(':');
                    ParentName = name[0].ToString();
                }
            }
            else if (arr.Length > 1)
            {
                // In multi-line names, a first line containing » is taken as the stereotype and
                // the second line as the name; then any {…} suffix is cut.
                if (arr[0].Contains("»"))
                    ParentName = arr[1];
                if (ParentName.Contains("{"))
                {
                    string[] parameters = ParentName.Split('{');
                    ParentName = parameters[0].ToString().TrimStart('\n').TrimEnd('\n');
                }
            }

            // Spaces are trimmed last, and the comparisons below are otherwise exact.
            ParentName = ParentName.TrimStart(' ').TrimEnd(' ');
            // Package names are matched before elements, and a package match reports the ID of the
            // package's element.
            foreach (Package p in package.Packages)
            {
                if (p.Name == ParentName)
                {
                    ObjectGuid = p.PackageGUID;
                    ObjectID = p.Element.ElementID;
                    return ObjectGuid;
                }

                if (p.Elements.Count > 0)
                {
                    foreach (Element e in p.Elements)
                    {
                        if (e.Name == ParentName && e.Name != "")
                        {
                            ObjectGuid = e.ElementGUID;
                            ObjectID = e.ElementID;
                            return ObjectGuid;
                        }

                        {
                            // Results from the nested searches are not returned directly. A match
                            // found there is seen only through ObjectGuid once the element loop finishes.
                            DiagramParent_Element(ParentName, e);
                        }
                    }
                }

                // A match inside nested elements is picked up here through ObjectGuid, before the
                // recursive search of the child package.
                if (ObjectGuid != "")
                    return ObjectGuid;
                if (DiagramParent_Package(ParentName, p) != "")
                    return ObjectGuid;
            }

            // The package's own elements come last, after all of its child packages.
            if (package.Elements.Count > 0)
            {
                foreach (Element e in package.Elements)
                {
                    if (e.Name == ParentName && e.Name != "")
                    {
                        ObjectGuid = e.ElementGUID;
                        ObjectID = e.ElementID;
                        return ObjectGuid;
                    }

                    {
                        DiagramParent_Element(ParentName, e);
                    }
                }
            }

            // Returns ObjectGuid, which holds any match from the nested element searches, or
            // otherwise the empty string set at the start.
            return ObjectGuid;
        }

        /// <summary>
        /// Depth-first name search through an element's nested elements. A direct child with a
        /// matching non-empty name sets ObjectGuid and ObjectID and returns; deeper matches are
        /// seen only through those fields. element must not be null, since its Elements are read at
        /// once.
        /// </summary>
        public string DiagramParent_Element(string packName, EA.Element element = null)
        {
            if (element.Elements.Count > 0)
            {
                foreach (Element e in element.Elements)
                {
                    if (e.Name == packName && e.Name != "")
                    {
                        ObjectGuid = e.ElementGUID;
                        ObjectID = e.ElementID;
                        return ObjectGuid;
                    }

                    {
                        DiagramParent_Element(packName, e);
                    }
                }
            }

            return ObjectGuid;
        }

        /// <summary>
        /// Finds a connector from an element or package named Begin to one named End. It searches
        /// the child packages of package recursively, then the elements of m_Package. The first
        /// line of each name is used, or the second when the first is «interface». The result is
        /// also kept in ConnectorId, through which matches from recursive calls reach the final
        /// return, so callers reset that field.
        /// </summary>
        public int getConnectorId(string Begin, string End, EA.Package package)
        {
            // For «interface» followed by IOrder, the name used is IOrder.
            string[] beginList = Begin.Split('\n');
            string[] endList = End.Split('\n');
            if (beginList.Length != 0 && beginList[0] != "«interface»")
                Begin = beginList[0];
            else if (beginList.Length > 1 && beginList[0] == "«interface»")
                Begin = beginList[1];
            if (endList.Length != 0 && endList[0] != "«interface»")
                End = endList[0];
            else if (endList.Length > 1 && endList[0] == "«interface»")
                End = endList[1];
            foreach (Package p in package.Packages)
            {
                if (p.Name == Begin)
                {
                    foreach (EA.Connector connector in p.Connectors)
                    {
                        int t = connector.SupplierID;
                        EA.Package pak = m_ImportForm.m_Repository.GetPackageByID(t);
                        if (pak != null && End == pak.Name)
                        {
                            ConnectorId = connector.ConnectorID;
                            return ConnectorId;
                        }
                    }
                }

                if (p.Elements.Count > 0)
                {
                    foreach (EA.Element element in p.Elements)
                    {
                        if (element.Name == Begin)
                        {
                            foreach (EA.Connector connector in element.Connectors)
                            {
                                int t = connector.SupplierID;
                                EA.Element Ele = m_ImportForm.m_Repository.GetElementByID(t);
                                if (Ele != null && End == Ele.Name)
                                {
                                    ConnectorId = connector.ConnectorID;
                                    return ConnectorId;
                                }
                            }
                        }

                        {
                            getConnector(Begin, End, element);
                        }
                    }
                }

                getConnectorId(Begin, End, p);
            }

            if (m_Package.Elements.Count > 0)
            {
                foreach (Element e in m_Package.Elements)
                {
                    if (e.Name == Begin)
                    {
                        foreach (EA.Connector connector in e.Connectors)
                        {
                            int t = connector.SupplierID;
                            EA.Element Ele = m_ImportForm.m_Repository.GetElementByID(t);
                            if (Ele != null && End == Ele.Name)
                            {
                                ConnectorId = connector.ConnectorID;
                                return ConnectorId;
                            }
                        }
                    }

                    {
                        getConnector(Begin, End, e);
                    }
                }
            }

            return ConnectorId;
        }

        /// <summary>
        /// Walks nested elements depth first, looking for an element named Begin with a connector
        /// whose supplier is named End. Returns the connector ID found among direct children, or 0.
        /// </summary>
        public int getConnector(string Begin, string End, EA.Element Element)
        {
            int Id = 0;
            if (Element.Elements.Count > 0)
            {
                foreach (Element e in Element.Elements)
                {
                    if (e.Name == Begin)
                    {
                        foreach (EA.Connector connector in e.Connectors)
                        {
                            int t = connector.SupplierID;
                            EA.Element Ele = m_ImportForm.m_Repository.GetElementByID(t);
                            if (Ele != null && End == Ele.Name)
                            {
                                Id = connector.ConnectorID;
                                return Id;
                            }
                        }
                    }

                    {
                        getConnector(Begin, End, e);
                    }
                }
            }

            return Id;
        }

        private int CreateNoteLinkConnector(Page VisioPage, Shape shape)
        {
            var fromPos = shape["BeginX"].FormulaU;
            var toPos = shape["EndX"].FormulaU;
            var startObj = fromPos.Split(',');
            var startObj2 = startObj[1].Split('!');
            var startObj1 = startObj2[0].ToString();
            var endObj = toPos.Split(',');
            var endObj2 = endObj[1].Split('!');
            var endObj1 = endObj2[0].ToString();
            var eaObject = VisioPage.Shapes[startObj1];
            var eaObject1 = VisioPage.Shapes[endObj1];
            var peaname = GetName(eaObject);
            var ceaName = GetName(eaObject1);
            int foundId = getConnectorId(ceaName, peaname, m_Package);
            ConnectorId = 0;
            return foundId;
        }

        /// <summary>
        /// Adds template parameters from comma-separated text: T:int,U adds T with type int and U
        /// without a type. Leading spaces are trimmed from names and types, and names already
        /// present are skipped. Failures are only logged.
        /// </summary>
        private void AddTemplateParameters(string name, Element element)
        {
            // add parameters to parent shap
            try
            {
                TemplateParameter p = null;
                string[] lstParams = name.Split(',');
                foreach (string txt in lstParams)
                {
                    bool flag = false;
                    if (txt != "")
                    {
                        string[] attributes = txt.Split(':');
                        string attr1 = "";
                        if (attributes.Length >= 1)
                            attr1 = attributes[0];
                        else
                            attr1 = txt;
                        if (element.TemplateParameters.Count > 0)
                        {
                            for (short i = 0; i < element.TemplateParameters.Count; i++)
                            {
                                TemplateParameter myParam =
                                    (TemplateParameter)element.TemplateParameters.GetAt(i);
                                if (myParam.Name == attr1.TrimStart(' '))
                                    flag = true;
                            }
                        }

                        if (flag == false)
                        {
                            p = (TemplateParameter)element.TemplateParameters.AddNew(attr1.TrimStart(' '), "");
                            if (attributes.Length >= 2)
                                p.Type = attributes[1].TrimStart(' ');
                            p.Update();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogs.LogException(ex);
            }
        }

        /// <summary>
        /// Returns ObjectID from the package search, or 0 when it finds nothing.
        /// </summary>
        private int FindEAName(string ShapeName, EA.Package pack)
        {
            string guid = "";
            // DiagramParent_Package clears only ObjectGuid, so ObjectID is reset here to make 0
            // mean not found.
            ObjectID = 0;
            // Empty or null names are not searched and give 0.
            if (!string.IsNullOrEmpty(ShapeName))
                DiagramParent_Package(ShapeName, pack);
            return ObjectID;
        }

        /// <summary>
        /// Adds template parameters from text separated by commas or line breaks, each written as
        /// name:type. Space-colon-space is collapsed, and the type is cut at its first space, so T
        /// : Object extends Base gives parameter T with type Object. New names are added, and
        /// existing parameters with no type get this type. The model is refreshed after every
        /// change.
        /// </summary>
        public void TempltAdd(Element Elm, string Name)
        {
            Name = Name.Replace(',', '\n');
            var Properties = Name.Split('\n');
            List<string> plist = new List<string>();
            foreach (TemplateParameter parm in Elm.TemplateParameters)
            {
                plist.Add(parm.Name);
            }

            foreach (string txt in Properties)
            {
                string NewAttri1 = txt;
                NewAttri1 = NewAttri1.Replace(" : ", ":");
                var NewAttri = NewAttri1.Split(':');
                var param1 = NewAttri[0];
                string type = "";

                if (NewAttri.Length == 2)
                {
                    type = NewAttri[1];
                    int i = type.IndexOf(" ");
                    if (i > 0)
                        type = NewAttri[1].Substring(0, i);
                    if (!plist.Contains(param1))
                    {
                        TemplateParameter param = Elm.TemplateParameters.AddNew(param1, type);
                        param.Update();
                        Elm.Update();
                        m_ImportForm.m_Repository.Models.Refresh();
                    }
                    else
                    {
                        // Parameters are walked by position with GetAt to find the one with this
                        // name and an empty type; the first match is updated.
                        int cnt = 0;
                        foreach (TemplateParameter tparam in Elm.TemplateParameters)
                        {
                            TemplateParameter param = Elm.TemplateParameters.GetAt((short)cnt);
                            if (param.Name == param1 && param.Type == "")
                            {
                                param.Type = type;
                                param.Update();
                                Elm.Update();
                                m_ImportForm.m_Repository.Models.Refresh();
                                break;
                            }

                            cnt++;
                        }
                    }
                }
                else
                {
                    if (!plist.Contains(param1))
                    {
                        TemplateParameter param = Elm.TemplateParameters.AddNew(param1, type);
                        param.Update();
                        Elm.Update();
                        m_ImportForm.m_Repository.Models.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Adds operations from text separated by commas or line breaks. () is removed from names,
        /// a +, - or # sets Public, Private or Protected and is then removed, and the return type
        /// is cut at its first space. +getName():String gives a public getName returning String.
        /// Names already present are not changed.
        /// </summary>
        public void OpptnAdd(Element Elm, string Name)
        {
            Name = Name.Replace(',', '\n');
            var Properties = Name.Split('\n');
            List<string> plist = new List<string>();
            foreach (Method opt in Elm.Methods)
            {
                plist.Add(opt.Name);
            }

            foreach (string txt in Properties)
            {
                string NewAttri1 = txt;
                NewAttri1 = NewAttri1.Replace(" : ", ":");
                var NewAttri = NewAttri1.Split(':');
                var param1 = NewAttri[0];
                param1 = param1.Replace("()", "");
                string Scope = "";
                if (param1.Contains('+'))
                {
                    param1 = param1.Replace("+", "");
                    Scope = "Public";
                }
                else if (param1.Contains('-'))
                {
                    param1 = param1.Replace("-", "");
                    Scope = "Private";
                }
                else if (param1.Contains('#'))
                {
                    param1 = param1.Replace("#", "");
                    Scope = "Protected";
                }

                string type = "";

                if (NewAttri.Length == 2)
                {
                    type = NewAttri[1];
                    int i = type.IndexOf(" ");
                    if (i > 0)
                        type = NewAttri[1].Substring(0, i);
                    if (!plist.Contains(param1))
                    {
                        Method param = Elm.Methods.AddNew(param1, type);
                        param.Visibility = Scope;
                        param.Update();
                        Elm.Update();
                        m_ImportForm.m_Repository.Models.Refresh();
                    }
                }
                else
                {
                    if (!plist.Contains(param1))
                    {
                        Method param = Elm.Methods.AddNew(param1, type);
                        param.Visibility = Scope;
                        param.Update();
                        Elm.Update();
                        m_ImportForm.m_Repository.Models.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Adds attributes from text separated by commas or line breaks. A default after = is
        /// dropped, in, out and inout markers are removed, +, - or # set the visibility, and the
        /// type is cut at its first space, so -count : int = 0 gives a private count of type int.
        /// An existing attribute of the same name with no type gets this type and visibility. New
        /// names are added, and the model is refreshed after each change.
        /// </summary>
        public void AttributeAdd(Element Elm, string Name)
        {
            Name = Name.Replace(',', '\n');
            var Properties = Name.Split('\n');
            List<string> plist = new List<string>();
            foreach (Attribute att in Elm.Attributes)
            {
                plist.Add(att.Name);
            }

            foreach (string txt in Properties)
            {
                string NewAttri1 = txt;
                int i = txt.IndexOf('=');
                if (i > 0)
                    NewAttri1 = txt.Substring(0, i);
                NewAttri1 = NewAttri1.Replace(" : ", ":");
                var NewAttri = NewAttri1.Split(':');
                var attr1 = NewAttri[0];
                // inout is removed before out; otherwise removing out would leave in joined to the
                // name, so inout x would become inx.
                attr1 = attr1.Replace("inout ", "");
                attr1 = attr1.Replace("in ", "");
                attr1 = attr1.Replace("out ", "");
                string Scope = "";
                if (attr1.Contains('+'))
                {
                    attr1 = attr1.Replace("+", "");
                    Scope = "Public";
                }
                else if (attr1.Contains('-'))
                {
                    attr1 = attr1.Replace("-", "");
                    Scope = "Private";
                }
                else if (attr1.Contains('#'))
                {
                    attr1 = attr1.Replace("#", "");
                    Scope = "Protected";
                }

                string type = "";

                if (NewAttri.Length == 2)
                {
                    type = NewAttri[1];
                    i = type.IndexOf(" ");
                    if (i > 0)
                        type = NewAttri[1].Substring(0, i);
                    if (!plist.Contains(attr1))
                    {
                        Attribute attr = Elm.Attributes.AddNew(attr1, type);
                        attr.Visibility = Scope;
                        attr.Update();
                        Elm.Update();
                        m_ImportForm.m_Repository.Models.Refresh();
                    }
                    else
                    {
                        int cnt = 0;
                        foreach (Attribute tattr in Elm.Attributes)
                        {
                            Attribute attr = Elm.Attributes.GetAt((short)cnt);
                            if (attr.Name == attr1 && attr.Type == "")
                            {
                                attr.Type = type;
                                attr.Visibility = Scope;
                                attr.Update();
                                Elm.Update();
                                m_ImportForm.m_Repository.Models.Refresh();
                                break;
                            }

                            cnt++;
                        }
                    }
                }
                else
                {
                    if (!plist.Contains(attr1))
                    {
                        Attribute attr = Elm.Attributes.AddNew(attr1, "");
                        attr.Visibility = Scope;

                        attr.Update();
                        Elm.Update();
                        m_ImportForm.m_Repository.Models.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Pair of connector IDs written into an element's NoteLinks property when a placed element
        /// sits between two connectors.
        /// </summary>
        public struct EAConnectEnds
        {
            public int m_start;
            public int m_end;
        }

        /// <summary>
        /// Visio bounding box of an imported shape, in Visio coordinates, together with the EA
        /// element ID, the shape ID and name, and the EA type that the note-link pass filters on.
        /// </summary>
        private struct ShapeRect
        {
            public int ObjectID;
            public int ShapeID;
            public string ShapeName;
            public string EAType;

            public double Left_Renamed;
            public double Bottom;
            public double Right_Renamed;
            public double Top;
        }

        /// <summary>
        /// Message details collected from consecutive BpmnMessageRef_ shape data rows.
        /// </summary>
        private struct MessageStruct
        {
            public string sName;
            public string sContent;
            public string sFromType;
            public string sFromRole;
            public string sFromEntity;
            public string sToType;
            public string sToRole;
            public string sToEntity;
        }

        /// <summary>
        /// Package that receives new diagrams, elements and connectors; it is also the root of the
        /// name searches.
        /// </summary>
        public Package m_Package;
        /// <summary>
        /// Dialog that supplies the repository, the type maps and progress output.
        /// </summary>
        public ImportDlg m_ImportForm;

        /// <summary>
        /// Template key that selects default types and master name prefixes.
        /// </summary>
        public string m_VisioTemplate;

        private Dictionary<string, string> VisioToEA = new Dictionary<string, string>();
        /// <summary>
        /// Rectangles of every shape placed on the current page; cleared before the node pass.
        /// </summary>
        private ShapeRect[] m_ShapeRects;
        public DocReport m_CurrentDocReport;
        /// <summary>
        /// Maps Visio shape names, and connector universal names, to EA element or connector IDs
        /// for the current page.
        /// </summary>
        private Dictionary<string, int> m_ShapeNameToEAID;
        /// <summary>
        /// IDs of events embedded into glued host elements on the current page.
        /// </summary>
        private int[] m_EAEmbededElements;
        /// <summary>
        /// Height of the current page in internal units, used by TranslatePointY.
        /// </summary>
        private double m_PageHeight;
        /// <summary>
        /// Side results of the name searches: the GUID and ID of the last match.
        /// </summary>
        private string ObjectGuid = "";
        private int ObjectID;
        /// <summary>
        /// Side result of getConnectorId; its caller resets it after use.
        /// </summary>
        private int ConnectorId = 0;


        /// <summary>
        /// Classification of page shapes by GetProcessShapeType; stUnidentified marks shapes whose
        /// classification threw, and those shapes are not imported.
        /// </summary>
        private enum ProcessShapeType
        {
            stElement,
            stConnector,
            stConnectorsConnector,
            stUnidentified,
        }

        /// <summary>
        /// Number of reused elements on the current page that are owned by one package.
        /// </summary>
        private struct PackageUseCount
        {
            public int PackageID;
            public int Count;
        }

        private PackageUseCount[] m_PackagesDiagramElementsCount;
        /// <summary>
        /// Elements newly created for the current page, moved with the diagram when it changes
        /// package.
        /// </summary>
        private Element[] m_DiagramsNonUMLElements;
        /// <summary>
        /// Left edges (diagram units) of lanes already added, in lane order.
        /// </summary>
        public int[] m_DiagramSwimlanePositions;
    }
}
