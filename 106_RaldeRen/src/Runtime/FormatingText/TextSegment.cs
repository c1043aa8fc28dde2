/*
 * Models a format string split into segments: each TextSegment carries literal text, a parameter
 * type and an optional format, and the subclasses add how the parameter is found.
 * IndexedTextSegment refers to a parameter by position, while NamedTextSegment parses
 * "name.property:format" text into a name, an optional property and a format. Failures are still
 * returned as segments, typed as errors. TextSegmentCollection keeps segments in order and can
 * wrap a whole string as one literal segment.
 */
using System;
using System.Collections.ObjectModel;

namespace RaldeRen.Runtime.FormatingText
{
  public class TextSegment
	{
		public TextSegmentParameterType ParameterType { get; private set; }

		public TextSegment(TextSegmentParameterType type)
		{
			ParameterType = type;
		}

		/// <summary>
		/// Builds a segment typed Empty that carries only literal text and no parameter.
		/// </summary>
		public static TextSegment Empty(string text)
		{
			return new TextSegment(TextSegmentParameterType.Empty)
			{
				Text = text,
			};
		}

		/// <summary>
		/// The text fragment until next <see cref="TextSegment"/>.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// The format string, if any.
		/// </summary>
		public string ParameterFormat { get; set; }
	}

	public class IndexedTextSegment : TextSegment
	{
        /// <summary>
        /// Keeps the failing index and its text, so the error segment still reports which index was
        /// bad; the private constructor lets only this method choose the error type.
        /// </summary>
        public static TextSegment Error(string currentText, int parameterIndex)
        {
            return new IndexedTextSegment(TextSegmentParameterType.ErrorParameterIndex)
            {
                Text = currentText,
                ParameterIndex = parameterIndex
            };
        }

        public IndexedTextSegment() : base(TextSegmentParameterType.ParameterIndex)
        {
        }
        IndexedTextSegment(TextSegmentParameterType errorParameterIndex) : base(errorParameterIndex)
        {
        }
        /// <summary>
		/// The index of the parameter of a formatstring, this is not the runtime parameterindex!
		/// </summary>
		public int ParameterIndex { get; set; }
	}

    public class NamedTextSegment : TextSegment
    {
        /// <summary>
        /// Each read makes a new instance typed ErrorMissingParameter with no name, property or
        /// format set.
        /// </summary>
        public static NamedTextSegment Error
        {
            get { return new NamedTextSegment(TextSegmentParameterType.ErrorMissingParameter); }
        }
        public NamedTextSegment() : base(TextSegmentParameterType.ParameterName)
        {
        }
        /// <summary>
        /// Splits "name.property:format"; the first ':' and the last '.' before it are the separators.
        /// </summary>
        public NamedTextSegment(string text) : base(TextSegmentParameterType.ParameterName)
        {
            // int.MaxValue stands for "not found", so Math.Min below picks whichever separator
            // actually exists.
            int objectSeparatorIndex = int.MaxValue;
            int formatSeparatorIndex = int.MaxValue;
            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '.':
                        // Once a ':' has been seen, later '.' characters are ignored, so only the
                        // last '.' before the format counts.
                        if (formatSeparatorIndex == int.MaxValue)
                            objectSeparatorIndex = i;
                        break;
                    case ':':
                        if (formatSeparatorIndex == int.MaxValue)
                            formatSeparatorIndex = i;
                        break;
                }
            }

            if (objectSeparatorIndex == int.MaxValue && formatSeparatorIndex == int.MaxValue)
            {
                ParameterName = text;
            }
            else
            {
                // Example "a.b.c:x.y": the '.' at 3 and the ':' at 5 give the name "a.b", the
                // property "c" and the format "x.y".
                ParameterName = text.Substring(0, Math.Min(objectSeparatorIndex, formatSeparatorIndex));
                if (objectSeparatorIndex != int.MaxValue)
                {
                    objectSeparatorIndex++;
                    // The property runs up to the format separator, or to the end when there is
                    // none; a '.' after the ':' belongs to the format.
                    int count = Math.Min(formatSeparatorIndex, text.Length) - objectSeparatorIndex;
                    ParameterPropertyName = text.Substring(objectSeparatorIndex, count);
                }
                if (formatSeparatorIndex != int.MaxValue)
                {
                    ParameterFormat = text.Substring(formatSeparatorIndex + 1);
                }
            }
        }
        NamedTextSegment(TextSegmentParameterType segmentParameterType) : base(segmentParameterType)
        {
        }
        public string ParameterName { get; set; }
        public string ParameterPropertyName { get; set; }
    }
	
	public class TextSegmentCollection : Collection<TextSegment>
	{
		private static TextSegment[] emptyCollection;
		public static TextSegment[] Empty
		{
			get
			{
				// The array is created on the first read, and that same zero-length instance is
				// returned on every later read.
				return emptyCollection ?? (emptyCollection = new TextSegment[0]);
			}
		}

		internal TextSegmentCollection() { }

		/// <param name="textFullKey">the complete string as key</param>
		internal TextSegmentCollection(string textFullKey) : base()
		{
			// Wraps the whole key as one literal segment, so the new collection holds exactly one
			// item.
			Add(TextSegment.Empty(textFullKey));
		}
	}
}
