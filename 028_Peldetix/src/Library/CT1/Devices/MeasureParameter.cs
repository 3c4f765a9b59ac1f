/*
 * Bundles device commands for one measurement setup. Only the FreeParameter in Tag is filled by a
 * constructor and enqueued by EnqueueCommands; null entries are skipped.
 */
using System.Collections.Generic;

namespace Peldetix.Library.CT1.Devices
{
  /// <summary>
  /// Klasse MessParameter beinhaltet alle Parameter welche für Testszenen (RTMessSpecDialog) verwendet werden
  /// </summary>
  public class MeasureParameter
  {
    public MeasureParameter()
    {
      Invalidate();
    }

    /// <summary>
    /// Keeps the last FreeParameter among cmds and ignores other command types; without one, Tag
    /// stays null.
    /// </summary>
    public MeasureParameter(params CT1Command[] cmds)
    {
      foreach (var cmd in cmds)
      {
        if (cmd is FreeParameter)
          Tag = cmd as FreeParameter;
      }
    }

    public void Invalidate()
    {
    }
    public FreeParameter Tag;
    public CT1Cmd_MeasureType MeasureType;
    public CT1Cmd_MeasureMode MeasureMode;
    public CT1Cmd_Utest Utest;
    public CT1Cmd_Ulimit ULimit;
    public CT1Cmd_Ilimit ILimit;
    public CT1Cmd_ACTVals ACTVals;
    public CT1Cmd_AVTVals AVTVals;
    public CT1Cmd_Outputs Outputs;
    public List<MeasurementWinding.Winding> OutputsList;

    private void enqu(Queue<CT1Command> qu, CT1Command cmd)
    {
      if (cmd != null)
        qu.Enqueue(cmd);
    }

    public void EnqueueCommands(Queue<CT1Command> qu)
    {
      enqu(qu, Tag);
    }

    /// <summary>
    /// A command carrying a caption for the base class and an arbitrary payload object.
    /// </summary>
    public class FreeParameter : CT1Command
    {
      public FreeParameter(string Caption, object para):base(Caption)
      {
        Tag = para;
      }

      public object Tag;
    }

  }
}
