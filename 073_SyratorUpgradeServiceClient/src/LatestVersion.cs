using System.Reflection;

//Used to show the version of the package
[assembly: AssemblyInformationalVersion("1.2.211.0")]
