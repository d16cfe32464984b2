/*
 * Tests whether a type equals a given type or derives from it as a class.
 */
namespace GarteTo.DataModel.UI.Windows.Forms {
    using System;

    internal static class TypeUtils {
        internal static bool IsDerived(Type type, Type destinationType) {
            return ((type == destinationType) || type.IsSubclassOf(destinationType));
        }
    }
}
