using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Installer.Core.Extensions
{
    public class ReferenceEqualityComparer : EqualityComparer<object>
    {
        public override bool Equals(object x, object y)
        {
            // The operands are typed object, so == compares references even when the type
            // overloads ==.
            return x == y;
        }

        public override int GetHashCode(object obj)
        {
            if (obj == null)
            {
                return 0;
            }
            // The hash of the reference, so it stays the same when the object's state changes.
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
