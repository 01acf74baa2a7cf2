// Stand-in for Visio's automation library (Microsoft.Office.Interop.Visio): the enumerations
// the Visio importer uses, with Visio's values, and only the members it names.
namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Shape.Type also gives 4 (foreign) and 5 (guide), which have no member here.
    /// </summary>
    public enum VisShapeTypes { visTypeGroup = 2, visTypeShape = 3 }

    public enum VisBoundingBoxArgs { visBBoxUprightWH = 1, visBBoxExtents = 4, visBBoxDrawingCoords = 0x2000 }

    public enum VisSectionIndices
    {
        visSectionObject = 1, visSectionCharacter = 3, visSectionTextField = 8, visSectionControls = 9,
        visSectionFirstComponent = 10, visSectionProp = 243
    }

    public enum VisCellIndices
    {
        visX = 0, visY = 1, visCtlX = 0, visCtlY = 1, visCustPropsValue = 0, visCustPropsPrompt = 1,
        visCharacterFont = 0, visCharacterColor = 1, visCharacterStyle = 2, visCharacterSize = 7,
        visXFormPinX = 0, visXFormPinY = 1, visLineColor = 1, visFillForegnd = 0,
        visCustPropsLabel = 2, visCustPropsInvis = 6
    }

    public enum VisRowTags { visTagDefault = 0 }

    public enum VisRowIndices { visRowCharacter = 0, visRowXFormOut = 1, visRowLine = 2, visRowFill = 3 }

    public enum VisUnitCodes { visNoCast = 252 }

    public enum VisSpatialRelationFlags
    {
        visSpatialIncludeHidden = 0x10, visSpatialIncludeGuides = 0x100, visSpatialIncludeDataGraphics = 0x400
    }

    public enum VisUniqueIDArgs { visGetOrMakeGUID = 1 }

    public enum VisGluedShapesFlags { visGluedShapesAll2D = 3 }

    public enum VisOpenSaveArgs { visOpenRO = 2 }
}
