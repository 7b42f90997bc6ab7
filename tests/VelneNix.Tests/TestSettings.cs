using Xunit;

// The settings folders, StaticProxy's services and the database are shared by the whole process, so
// the test collections run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
