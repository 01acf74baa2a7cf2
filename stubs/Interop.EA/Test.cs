// Stand-in for the modelling tool's automation API (namespace EA): an element's tests, one row of
// t_objecttests each. (Issue 13's Import.cs holds the same class; one of the two goes when both meet.)
using System;

namespace EA
{
    public partial class Element
    {
        public Collection Tests => new Collection(
            () => Children(() => new Test(Repo), "Object_ID=@p0"),
            (name, type) => Test.New(Repo, name, type, ElementID));
    }

    /// <summary>A test of an element (t_objecttests).</summary>
    public class Test : RowObject
    {
        internal Test(Repository repo) : base(repo, "t_objecttests", "TestID", "Test", false) { }

        internal static Test New(Repository repo, string name, string type, int objectId)
        {
            var t = new Test(repo);
            t.Set("Object_ID", objectId);
            t.Set("Test", name);
            t.Set("TestType", type);
            t.Set("TestClass", 1);
            t.Set("Notes", "");
            return t;
        }

        public string Name { get => Str("Test"); set => Set("Test", value); }
        public string Type { get => Str("TestType"); set => Set("TestType", value); }
        public int Class { get => Int("TestClass"); set => Set("TestClass", value); }
        public string Notes { get => Str("Notes"); set => Set("Notes", value); }
        public string Status { get => Str("Status"); set => Set("Status", value); }
        public string RunBy { get => Str("RunBy"); set => Set("RunBy", value); }
        public string CheckedBy { get => Str("CheckedBy"); set => Set("CheckedBy", value); }
        public DateTime DateRun { get => Cols.TryGetValue("DateRun", out var v) && v != null ? Convert.ToDateTime(v) : DateTime.MinValue; set => Set("DateRun", value); }
        public string Input { get => Str("InputData"); set => Set("InputData", value); }
        public string AcceptanceCriteria { get => Str("AcceptanceCriteria"); set => Set("AcceptanceCriteria", value); }
        public string TestResults { get => Str("TestResults"); set => Set("TestResults", value); }
    }
}
