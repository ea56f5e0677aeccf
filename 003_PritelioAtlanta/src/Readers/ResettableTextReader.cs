/*
 * A TextReader base with a Reset method that restarts reading from the beginning, plus two
 * implementations: one over a Stream whose Position can be set, one over an in-memory string.
 */
using System;
using System.IO;

namespace Pritelio.Atlanta.Readers
{
    public abstract class ResettableTextReader : TextReader
    {
        public abstract void Reset();
    }

    public class ResettableStreamReader : ResettableTextReader
    {
        private readonly Stream stream;
        private readonly StreamReader reader;

        public ResettableStreamReader(Stream stream)
        {
            this.stream = stream;
            reader = new StreamReader(stream);
        }

        public override int Read()
        {
            return reader.Read();
        }

        public override string ReadLine()
        {
            return reader.ReadLine();
        }

        public override int Peek()
        {
            return reader.Peek();
        }

        public override void Reset()
        {
            // Both steps are needed, because rewinding the stream alone would leave the
            // StreamReader returning characters it had already buffered.
            stream.Position = 0;
            reader.DiscardBufferedData();
        }

        public override void Close()
        {
            reader.Close();
            stream.Close();
        }

        /// <summary>
        /// Disposal always closes both the reader and the stream, whatever the disposing flag.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            Close();
        }
    }

    public class ResettableStringReader : ResettableTextReader
    {
        private readonly string text;
        private int position;

        public ResettableStringReader(string text)
        {
            this.text = text;
        }

        public override int Read()
        {
            int c = Peek();
            // Position keeps growing past the end, but Peek's check against Length still returns
            // -1.
            position++;
            return c;
        }

        public override void Reset()
        {
            position = 0;
        }

        public override int Peek()
        {
            if (position >= text.Length) return -1;
            return text[position];
        }
    }
}
