// Stand-in for the modelling tool's automation API (namespace EA): an element's tests, one row of
// t_objecttests each.
namespace EA
{
    public partial class Element
    {
        /// <summary>Tests of the element; AddNew takes the name and the test type.</summary>
        public Collection Tests => new Collection(
            () => Children(() => new Test(Repo), "Object_ID=@p0"),
            (name, type) => Test.New(Repo, name, type, ElementID));
    }

    public class Test : RowObject
    {
        internal Test(Repository repo) : base(repo, "t_objecttests", "TestID", "Test", false) { }

        internal static Test New(Repository repo, string name, string type, int objectId)
        {
            var t = new Test(repo);
            t.Set("Object_ID", objectId);
            t.Set("Test", name);
            t.Set("Test_Type", type);
            t.Set("TestClass", 1);
            return t;
        }

        public string Name { get => Str("Test"); set => Set("Test", value); }
        public string TestType { get => Str("Test_Type"); set => Set("Test_Type", value); }
        /// <summary>1 unit, 2 integration, 3 system, 4 acceptance, 5 scenario, 6 inspection.</summary>
        public int Class { get => Int("TestClass"); set => Set("TestClass", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        public string Input { get => Str("InputData"); set => Set("InputData", value); }
        public string AcceptanceCriteria { get => Str("AcceptanceCriteria"); set => Set("AcceptanceCriteria", value); }
        public string Status { get => Str("Status"); set => Set("Status", value); }
        public string DateRun { get => Str("DateRun"); set => Set("DateRun", value); }
        public string TestResults { get => Str("Results"); set => Set("Results", value); }
        public string RunBy { get => Str("RunBy"); set => Set("RunBy", value); }
        public string CheckedBy { get => Str("CheckBy"); set => Set("CheckBy", value); }
    }
}
