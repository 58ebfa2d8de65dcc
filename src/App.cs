/*
 * Defines the WPF application class; its constructor adds nothing beyond the base Application
 * setup.
 */
using System.Windows;

namespace clock {
    public partial class App : Application {
        public App() {
        }
    }
}
