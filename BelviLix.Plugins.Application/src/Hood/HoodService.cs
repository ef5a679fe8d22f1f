/*
 * Abstract hook through which a host places a BelviLixHood, returning a string.
 */
using BelviLix.Plugins.Models.Hood;

namespace BelviLix.Plugins.Application.Hood
{
    public abstract class HoodService
    {
        public abstract string InsertHood(BelviLixHood hood);
    }
}
