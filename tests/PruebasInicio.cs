/*
 * Checks that a second SingleGlobalInstance times out or waits while a first one holds it, and
 * that Log writes lines to DJAIFIX.log in the program's base folder.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace Alpha.DJAIFIX.Tests
{
    public class PruebasInicio
    {
        [Fact]
        public void SingleGlobalInstance_laSegundaEsperaAQueSeLibereLaPrimera()
        {
            // A negative timeout waits until release, as the second thread shows.
            SingleGlobalInstance primera = new SingleGlobalInstance(-1000);
            Exception vencida = null;
            Thread otra = new Thread(() => vencida = Record.Exception(() => new SingleGlobalInstance(200)));
            otra.Start();
            otra.Join();
            Assert.IsType<TimeoutException>(vencida);

            bool tomada = false;
            Thread segunda = new Thread(() => { using (new SingleGlobalInstance(-1000)) tomada = true; });
            segunda.Start();
            // Still running after 500 ms means it is blocked on the first instance.
            Assert.False(segunda.Join(500));
            primera.Dispose();
            Assert.True(segunda.Join(5000));
            Assert.True(tomada);
        }

        [Fact]
        public void Log_escribeEnElArchivo()
        {
            string linea = "prueba " + Guid.NewGuid();
            Log.getLog().Info(linea);
            // ReadWrite sharing lets the file be read even while the logger still holds it open.
            using (StreamReader lector = new StreamReader(new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DJAIFIX.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains(linea, lector.ReadToEnd());
            }
        }
    }
}
