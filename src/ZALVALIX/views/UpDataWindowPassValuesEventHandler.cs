/*
 * Declares a callback type whose handlers receive a single boolean value.
 */
namespace ZALVALIX.views
{
    public delegate void UpDataWindowPassValuesEventHandler(bool b);
}
