using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

[assembly: AssemblyCompany("")]
[assembly: AssemblyCopyright("Copyright © 2010 Jane Sample")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("2.8.1.0")]
[assembly: AssemblyFileVersion("2.8.1")]
[assembly: AssemblyInformationalVersion("MinoVel - Standalone core - version 2.8.1 - 15 October 2023")]
[assembly: PermissionSet(SecurityAction.RequestMinimum, Name = "Nothing")]
[assembly: PermissionSet(SecurityAction.RequestOptional, Unrestricted= true)]
[assembly: CLSCompliant(false)]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MinoVel.Tests")]
#if !USING_PACKAGING_ASSEMBLIES
[assembly: NeutralResourcesLanguage("en-GB", UltimateResourceFallbackLocation.Satellite)]
#endif
