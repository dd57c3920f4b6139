// CustomCheckBoxClickListener imports this namespace; the Forms CustomCheckBox needs no native renderer here.
namespace WildlifeCamera.Droid.Renderers
{
}
