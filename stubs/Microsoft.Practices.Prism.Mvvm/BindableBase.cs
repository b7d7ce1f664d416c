// Stand-in for Prism's BindableBase: the view models' base class; no view model raises a property change.
namespace Microsoft.Practices.Prism.Mvvm
{
    public abstract class BindableBase
    {
    }
}
