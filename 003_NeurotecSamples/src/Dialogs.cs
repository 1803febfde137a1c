// Namespace imported by the Palms files; nothing in it is used, so it holds no type.
namespace Neurotec.Samples.Dialogs
{
}
