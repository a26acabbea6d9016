using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyTrademark("")]
[assembly: ComVisible(false)]
[assembly: AssemblyTitle("Pos.Settings")]
[assembly: AssemblyCompany("Northwind Corp.")]
[assembly: AssemblyProduct("Syrator POS 5")]
[assembly: AssemblyCopyright("Copyright © 2021 Northwind Corp.")]
[assembly: AssemblyVersion("5.0.13173.0")]
[assembly: AssemblyFileVersion("5.0.13173.0")]
[assembly: NeutralResourcesLanguage("en-US")]
[assembly: CLSCompliant(false)]
[assembly: TargetFramework(".NETFramework,Version=v4.6.2", FrameworkDisplayName = ".NET Framework 4.6.2")]
[assembly: Guid("a4c964e7-5a9a-40a0-9500-1a46f91d8b9d")]
[assembly: AssemblyInformationalVersion("5.13173.0.0")]
