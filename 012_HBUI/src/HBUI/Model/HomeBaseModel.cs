// HomeBase's models live in HBUI.ViewModel; the view model still imports this namespace.
namespace HBUI.Model
{
}
