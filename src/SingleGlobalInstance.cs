namespace Alpha.DJAIFIX
{
    using System;
    using System.Threading;

    /// <summary>
    /// Holds the program's named system mutex until Dispose, so a second copy waits for the first.
    /// A negative timeout waits without limit; a wait that runs out throws TimeoutException.
    /// </summary>
    public class SingleGlobalInstance : IDisposable
    {
        private Mutex mutex;

        public SingleGlobalInstance(int timeOut)
        {
            mutex = new Mutex(false, "Global\\Alpha.DJAIFIX");
            bool tomado;
            try
            {
                tomado = mutex.WaitOne(timeOut < 0 ? Timeout.Infinite : timeOut, false);
            }
            catch (AbandonedMutexException)
            {
                tomado = true;
            }
            if (!tomado)
            {
                mutex.Dispose();
                throw new TimeoutException("Ya hay otra copia del programa en ejecución.");
            }
        }

        public void Dispose()
        {
            mutex.ReleaseMutex();
            mutex.Dispose();
        }
    }
}
