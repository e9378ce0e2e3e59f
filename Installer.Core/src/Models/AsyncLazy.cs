using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Installer.Core.Models
{
    /// <summary>
    /// Runs its factory once, on the first await, and every awaiter shares that one result.
    /// </summary>
    public class AsyncLazy<T> : Lazy<Task<T>>
    {
        public AsyncLazy(Func<Task<T>> taskFactory)
            : base(() => Task.Run(taskFactory))
        {
        }

        public TaskAwaiter<T> GetAwaiter()
        {
            return Value.GetAwaiter();
        }
    }
}
