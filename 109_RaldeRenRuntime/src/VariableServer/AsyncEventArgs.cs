/*
 * Event arguments that let each handler register its own task, so whoever raises the event can
 * await all of them as one combined task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RaldeRen.Runtime.VariableServer
{
    public class AsyncEventArgs : System.EventArgs
    {
        private readonly Queue<Task> tasks = new Queue<Task>();

        public void AddTask(Task task)
        { 
            this.tasks.Enqueue(task);
        }

        public Task WhenAll()
        {
            return Task.WhenAll(this.tasks.ToArray());
        }
    }
}
