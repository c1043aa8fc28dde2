/*
 * Describes one problem found in a text: its state and full name, and optionally a language, the
 * text and a message parameter. Value equality over all five fields lets TextErrorCollection drop
 * repeats, and StateText turns the state into a localized message.
 */
using System;

using RaldeRen.Tools;

namespace RaldeRen.TextImExport
{
	class TextError
	{
		public TextError(string fullName, TextState state)
		{
			FullName = fullName;
			State = state;
			// TextTooLong errors get a default parameter here; only the five-argument constructor
			// replaces it.
			if (state == TextState.TextTooLong)
			{
				Parameter = "255";
			}
		}

		public TextError(string fullName, TextState state, Language language, string text)
			: this(fullName, state)
		{
			Language = language;
			Text = text;
		}

		public TextError(string fullName, TextState state, Language language, string text, string parameter)
			: this(fullName, state, language, text)
		{
			Parameter = parameter;
		}

		public string FullName { get; }

		public string Parameter { get; }

		public TextState State { get; }

		public string StateText
		{
			get
			{
				// Looks up a resource named after the state, such as TextState.TextTooLong, and
				// passes the parameter only for that state.
				if (State == TextState.TextTooLong)
				{
					return TextRes.GetText("TextState." + State.ToString(), Parameter);
				}
				else
				{
					return TextRes.GetText("TextState." + State.ToString());
				}
			}
		}

		public Language Language { get; }

		public string Text { get; }

		public override bool Equals(object obj)
		{
			var other = obj as TextError;
			if (other == null)
			{
				return false;
			}

			if (this.State != other.State)
				return false;

			if (this.FullName != other.FullName)
				return false;

			if (this.Text != other.Text)
				return false;

			if (this.Parameter != other.Parameter)
				return false;

			if (this.Language != other.Language)
				return false;

			return true;
		}

		/// <summary>
		/// XORs the hashes of the fields Equals compares, skipping null strings, so equal errors
		/// hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			var hashCode = State.GetHashCode();
			if (FullName != null)
			{
				hashCode = hashCode ^ FullName.GetHashCode();
			}
			if (Text != null)
			{
				hashCode = hashCode ^ Text.GetHashCode();
			}
			if (Parameter != null)
			{
				hashCode = hashCode ^ Parameter.GetHashCode();
			}
			hashCode = hashCode ^ Language.GetHashCode();
			return hashCode;
		}

		public override string ToString()
		{
			return String.Format("{0}: {1}", State, FullName);
		}
	}
}
