using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Pos.InStoreClientService.Core")]
[assembly: AssemblyDescription("")]
[assembly: InternalsVisibleTo("Pos.InStoreClientService.Core.Tests")]
[assembly: InternalsVisibleTo("Pos.InStoreClientService.Core.Tests.Unit.NetFx")]
