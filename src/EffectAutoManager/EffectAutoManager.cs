/*
 * Declares NormalEvent, a parameterless void delegate used as a plain callback.
 */
namespace EffectAutoManager
{
    public delegate void NormalEvent();
}
