using System.Diagnostics.CodeAnalysis;


namespace Peldetix.Toolbox.Lite.Core {
    public partial class App {
    }
}
