// Stand-in for more of the maker's extension methods in Garvovex.Sense.ExtendedFramework.Extensions: a stable GUID
// from a text (MD5 of its UTF-8 bytes), exception type tests, reader/writer lock
// sections, enum member values ([EnumMember] names), chunking, conversion, nullable tests and safe asynchronous
// event raising.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Garvovex.Sense.ExtendedFramework.Extensions
{
    public static class StringExtensions
    {
        /// <summary>The same text always gives the same GUID.</summary>
        public static Guid ToHashedGuid(this string text)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
            }
        }

        public static Guid CreateGuid(this string text) => text.ToHashedGuid();

        /// <summary>Shortens the file name so that the full path in the folder stays within 255 characters.</summary>
        public static string TruncateFileNameIfNeeded(this string fileName, string folder)
        {
            const int maxPath = 255;
            var room = maxPath - Path.Combine(folder ?? string.Empty, string.Empty).Length;
            if (fileName == null || fileName.Length <= room || room <= 0)
                return fileName;

            var extension = Path.GetExtension(fileName);
            var name = Path.GetFileNameWithoutExtension(fileName);
            return name.Substring(0, Math.Max(1, room - extension.Length)) + extension;
        }

        public static T FromEnumMemberValue<T>(this string value, bool ignoreCase = false) where T : struct
        {
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var name = field.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? field.Name;
                if (string.Equals(name, value, comparison))
                    return (T)field.GetValue(null);
            }
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }

        public static string ToEnumMemberValue(this Enum value, bool lowerCase = false)
        {
            var field = value.GetType().GetField(value.ToString());
            var name = field?.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? value.ToString();
            return lowerCase ? name.ToLowerInvariant() : name;
        }
    }

    public static class ExceptionExtensions
    {
        public static bool Is<T>(this Exception exception) where T : Exception => exception is T;

        public static bool IsNot<T>(this Exception exception) where T : Exception => !(exception is T);
    }

    public static class LockExtensions
    {
        public static T Read<T>(this ReaderWriterLockSlim readerWriterLock, Func<T> read)
        {
            readerWriterLock.EnterReadLock();
            try
            {
                return read();
            }
            finally
            {
                readerWriterLock.ExitReadLock();
            }
        }

        public static void Read(this ReaderWriterLockSlim readerWriterLock, Action read)
        {
            readerWriterLock.EnterReadLock();
            try
            {
                read();
            }
            finally
            {
                readerWriterLock.ExitReadLock();
            }
        }

        public static void Write(this ReaderWriterLockSlim readerWriterLock, Action write)
        {
            readerWriterLock.EnterWriteLock();
            try
            {
                write();
            }
            finally
            {
                readerWriterLock.ExitWriteLock();
            }
        }

        public static T Write<T>(this ReaderWriterLockSlim readerWriterLock, Func<T> write)
        {
            readerWriterLock.EnterWriteLock();
            try
            {
                return write();
            }
            finally
            {
                readerWriterLock.ExitWriteLock();
            }
        }
    }

    public static class WaitHandleExtensions
    {
        /// <summary>Waits for the handle without blocking a thread; true when it was signalled within the timeout.</summary>
        public static Task<bool> WaitOneAsync(this WaitHandle handle, TimeSpan timeout)
        {
            var completion = new TaskCompletionSource<bool>();
            var registration = ThreadPool.RegisterWaitForSingleObject(handle, (state, timedOut) => completion.TrySetResult(!timedOut), null, timeout, true);
            completion.Task.ContinueWith(_ => registration.Unregister(null));
            return completion.Task;
        }
    }

    public static class CollectionExtensions
    {
        public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> items, int size)
        {
            var chunk = new List<T>(size);
            foreach (var item in items)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk.ToArray();
                    chunk.Clear();
                }
            }
            if (chunk.Count > 0)
                yield return chunk.ToArray();
        }
    }

    public static class ObjectExtensions
    {
        public static object CastTo(this object value, Type type) =>
            value == null ? null : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

        public static bool IsNullable(this Type type) =>
            !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
    }

    public static class AsyncEventExtensions
    {
        /// <summary>Raises the event on the thread pool; a failing handler is reported through the error callback.</summary>
        public static Task SafeInvokeAsync<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e, Action<object, Exception> onError)
        {
            if (handler == null)
                return Task.FromResult(0);

            return Task.Run(() =>
            {
                foreach (EventHandler<TEventArgs> single in handler.GetInvocationList())
                {
                    try
                    {
                        single(sender, e);
                    }
                    catch (Exception ex)
                    {
                        onError?.Invoke("Event handler failed", ex);
                    }
                }
            });
        }

        public static Task SafeInvokeAsync(this EventHandler handler, object sender, EventArgs e, Action<object, Exception> onError)
        {
            if (handler == null)
                return Task.FromResult(0);

            return Task.Run(() =>
            {
                foreach (EventHandler single in handler.GetInvocationList())
                {
                    try
                    {
                        single(sender, e);
                    }
                    catch (Exception ex)
                    {
                        onError?.Invoke("Event handler failed", ex);
                    }
                }
            });
        }
    }
}
