/*
 * Keeps the flags of an int-backed [Flags] enum T as a plain int, so callers can set, clear and
 * test flags and read the result back as T. The constructor checks the shape of T once, which lets
 * every other member convert freely between T and int.
 */
using System;
using System.Reflection;

namespace Repository.Core.Security.UserManagement
{
    public class ContextAction<T> where T : struct, IConvertible
    {
        private int _current = 0;

        public ContextAction(T action) : this()
        {
            Set(action);
        }

        public ContextAction()
        {
            if (!typeof(T).IsEnum || typeof(T).GetEnumUnderlyingType() != typeof(int)
                || typeof(T).GetCustomAttribute<FlagsAttribute>() == null)
            {
                throw new Exception("The type does not fulfill the requirements of being an enum of integers with FlagsAttribute.");
            }
        }

        public void Set(T action)
        {
            _current |= Convert.ToInt32(action);
        }

        public void Unset(T action)
        {
            // This clears only the given bits. For example, with 5 stored, Unset of 1 leaves 4.
            _current &= ~Convert.ToInt32(action);
        }

        public void ClearAll()
        {
            _current = 0;
        }

        public bool IsAnySet(T actions)
        {
            return (_current & Convert.ToInt32(actions)) > 0;
        }

        public static implicit operator T(ContextAction<T> contextAction)
        {
            return contextAction.ToValue();
        }

        public T ToValue()
        {
            // Unboxing the boxed int straight to T works only because the constructor required int
            // as the underlying type of T.
            return (T)(object)_current;
        }
    }
}
