/*
 * Wraps each raw proto in a ProtoMessage and passes them one by one, in input order, to the
 * subclass's OnProtoMessage.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto;
using Tutor.Logic.Message;

namespace Tutor.Student.MVVM.Model
{
    public abstract class SimulateRoom
    {
        public void OnProtos(IEnumerable<ProtoUnknown> protos)
        {
            foreach (var proto in protos)
            {
                OnProtoMessage(new ProtoMessage(proto));
            }
        }

        public abstract void OnProtoMessage(ProtoMessage message);
    }
}
