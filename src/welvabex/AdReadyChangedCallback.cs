/*
 * Defines a callback signature that receives a single ad readiness flag.
 */
namespace welvabex
{
    public delegate void AdReadyChangedCallback(bool isReady);
}
