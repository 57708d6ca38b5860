using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZENDARIX.Visual
{
    /// <summary>
    /// Base for visual steps played one at a time from a shared static queue; each step must call
    /// Finish or the queue stops.
    /// </summary>
    public class Command
    {
        /// <summary>
        /// Created lazily on the first Enqueue.
        /// </summary>
        public static Queue<Command> commands;

        //Current commmand will always be null at start, and only be null between commands which have finished completly
        public static Command currentCommand;

       
        /// <summary>
        /// Adds the command to the queue, starts running through queue if needed
        /// </summary>
        public void Enqueue()
        {
            if (commands == null)
            {
                commands = new Queue<Command>();
            }

            commands.Enqueue(this);
            if (currentCommand == null)
            {
                // This if statment exists to avoid recursive crashign, as the dequeue function will sometimes add new commands to the queue before the command is "finished"
                // If currentcommand is not CURRENTLY running we need to start playing the queue
                PlayQueue();                
            }
        }

        public void PlayQueue()
        {
            // Does nothing on an empty queue, which leaves currentCommand null so the next Enqueue
            // starts playback.
            if (commands.Count > 0)
            {
                // Starts the command
                currentCommand = commands.Dequeue();
                Visualiser.instance.currentVisualisationCommand = currentCommand;
                currentCommand.Enact();
                
            }
        }

        /// <summary>
        /// Child class inherits this and overides it with its custom implementation
        /// </summary>
        public virtual void Enact()
        {            
        }

        /// <summary>
        /// child class will use this custum function to end the command
        /// </summary>
        public void Finish()
        {
            // Cleared before the next start so any command enqueued during the next Enact does not
            // start playback again.
            currentCommand = null;
            Visualiser.instance.currentVisualisationCommand = currentCommand;
            if (commands.Count > 0)
            {                
                PlayQueue();
            }
        }        
    }
}
