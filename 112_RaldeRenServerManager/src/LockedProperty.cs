/*
 * Guards one value so each get and set runs under the same private lock.
 */
namespace RaldeRen.ServerManager
{
    public class LockedProperty<T>
    {
        public T? Value {
            get { lock (lockObject) return value; }
            set { lock (lockObject) this.value = value; }
        }

        private readonly object lockObject = new object();

        private T? value;
    }
}
