// The tests share the process's environment, the print spooler's state and the ServiceLocator.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
