using System.Reflection;

[assembly: AssemblyTitle ("WaveUpdater.GTK")]
[assembly: AssemblyVersion (System.AssemblyVersionInformation.Version)]
