// Stand-in for the office suite's CLI UNO assemblies, which no registry here serves: the nine
// namespaces that TelleTec/src/TelleTec/INTERCO_GNU.cs names, empty, since nothing of them is used.

namespace unoidl.com.sun.star.lang { }
namespace unoidl.com.sun.star.bridge { }
namespace unoidl.com.sun.star.uno { }
namespace unoidl.com.sun.star.frame { }
namespace unoidl.com.sun.star.beans { }
namespace unoidl.com.sun.star.awt { }
namespace unoidl.com.sun.star.container { }
namespace unoidl.com.sun.star.util { }
namespace unoidl.com.sun.star.presentation { }
