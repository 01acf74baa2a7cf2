// Stand-in for the modelling tool's automation API (namespace EA): the kinds of object the API
// names. Values are positional, as in the tool (otNone 0, otElement 4, otPackage 5, otDiagram 8).
namespace EA
{
    public enum ObjectType
    {
        otNone, otProject, otRepository, otCollection, otElement, otPackage, otModel, otConnector,
        otDiagram, otRequirement, otScenario, otConstraint, otTaggedValue, otFile, otEffort, otMetric,
        otIssue, otRisk, otTest, otDiagramObject, otDiagramLink, otResource, otConnectorEnd,
        otAttribute, otMethod, otParameter, otClient, otAuthor, otDatatype, otStereotype, otTask,
        otTerm, otProjectIssues, otAttributeConstraint, otAttributeTag, otMethodConstraint,
        otMethodTag, otConnectorConstraint, otConnectorTag, otProjectResource, otReference,
        otRoleTag, otCustomProperty, otPartition, otTransition, otEventProperty, otEventProperties,
        otPropertyType, otProperties, otProperty, otSwimlaneDef, otSwimlanes, otSwimlane,
        otModelWatcher, otScenarioStep, otScenarioExtension, otParamTag, otProjectRole,
        otDocumentGenerator, otMailInterface, otSimulation, otTemplateBinding, otTemplateParameter,
        otSearchWindow, otSelection, otContext, otTypeInfoProperties, otTypeInfoProperty,
        otFeatureLink
    }
}
