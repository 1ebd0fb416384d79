// Test double: the WPF dispatcher of the running application (System.Windows.Application.Current.Dispatcher), which
// the directory monitor hands each found slide to. Here the slide is handed over on the calling thread.
namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; } = new Application();

        public Threading.Dispatcher Dispatcher { get; } = new Threading.Dispatcher();
    }
}

namespace System.Windows.Threading
{
    public enum DispatcherPriority
    {
        Background = 4
    }

    public class Dispatcher
    {
        public object Invoke(DispatcherPriority priority, Delegate method) => method.DynamicInvoke();
    }
}
