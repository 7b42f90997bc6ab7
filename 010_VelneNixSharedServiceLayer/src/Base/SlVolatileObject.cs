/*
 * Service-layer base for objects that wrap a VolatileEntity; its three constructors just forward
 * to SlObject<T>.
 */
using VelneNix.Shared.BusinessLayer.Entities;

namespace VelneNix.Shared.ServiceLayer.Base
{
    public abstract class SlVolatileObject<T> : SlObject<T> where T : VolatileEntity
    {
        public SlVolatileObject() { }
        public SlVolatileObject(int id) : base(id) { }
        protected internal SlVolatileObject(T targetEntity) : base(targetEntity) { }
    }
}
