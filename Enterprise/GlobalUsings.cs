// Several parts (052, 121, 122, ...) were written for projects with implicit usings; the shared library
// gives them those namespaces once, here.
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using System.Threading.Tasks;
// With System imported everywhere, the frontend client's own Void (117) would meet System.Void in the
// terminal handlers (119), which name it through a using: the alias keeps it theirs.
global using Void = InStoreFrontendService.Client.RequestHandlers.Void;
