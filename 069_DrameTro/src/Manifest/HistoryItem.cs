/*
 * Immutable record pairing a timestamp with a text entry, both fixed by the constructor.
 */
using System;


namespace DrameTro.Manifest
{
  public class HistoryItem
  {
    public HistoryItem(DateTime dateTime, string text)
    {
      this.DateTime = dateTime;
      this.Text = text;
    }

    public DateTime DateTime { get; private set; }

    public string Text { get; private set; }
  }
}
