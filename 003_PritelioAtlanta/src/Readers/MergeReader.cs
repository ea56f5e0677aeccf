/*
 * Reads several TextReaders back to back as one, moving to the next queued reader whenever the
 * current one reports end with -1.
 */
using System.Collections.Generic;
using System.IO;

namespace Pritelio.Atlanta.Readers
{
    public class MergeReader : TextReader
    {
        private readonly Queue<TextReader> readers;
        private TextReader current;

        public MergeReader(params TextReader[] readers)
        {
            this.readers = new Queue<TextReader>(readers);
            current = this.readers.Count > 0 ? this.readers.Dequeue() : null;
        }

        /// <summary>
        /// Runs the action on the current reader and skips past exhausted readers until one yields
        /// a character. After the last reader it sets current to null, so later calls return -1 at
        /// once.
        /// </summary>
        private int Advance(System.Func<TextReader, int> action)
        {
            if (current == null) return -1;

            var c = action(current);
            while (c == -1)
            {
                if (readers.Count == 0)
                {
                    current = null;
                    return -1;
                }
                current = readers.Dequeue();

                c = action(current);
            }
            return c;
        }

        public override int Read()
        {
            return Advance(reader => reader.Read());
        }

        public override int Peek()
        {
            return Advance(reader => reader.Peek());
        }
    }
}
