/*
 * Simulates a sawtooth value on a background thread that the constructor starts. While enabled,
 * the thread adds DynamicChangeDifferenceValue every DynamicChangeChangeInterval milliseconds, and
 * it drops to the minimum once the next step would pass the maximum. Ramping happens only during
 * an on phase lasting DynamicChangeTimeIntervalOn seconds. An off phase of
 * DynamicChangeTimeIntervalOff seconds follows, in which the value is held, and then the cycle
 * repeats. The paired get and set handlers read or overwrite each setting, and the thread uses new
 * settings on its next tick. Stop ends the loop and waits briefly for the thread.
 */
using System;
using System.Threading;
using RaldeRen.Driver;
using RaldeRen.Runtime;

namespace SampleDriver.DynamicFunctions
{
  class DynamicChange : ISampleObject, IDynamicObject
  {
    double DynamicChangeValue { get; set; }
    double DynamicChangeMax { get; set; }
    double DynamicChangeMin { get; set; }
    double DynamicChangeDifferenceValue { get; set; }
    bool DynamicChangeOn { get; set; }
    bool DynamicChangeActualReadTime { get; set; }
    UInt16 DynamicChangeTimeIntervalOn { get; set; }
    UInt16 DynamicChangeTimeIntervalOff { get; set; }
    UInt32 DynamicChangeChangeInterval { get; set; }
    UInt32 DynamicChangeValueQuality { get; set; }

    /// <summary>
    /// Phase of the ramp cycle. On is 0, and intervalState defaults to 0, so a new instance starts
    /// in the ramping phase.
    /// </summary>
    enum IntervalState : ushort
    {
      On = 0,
      Off = 1
    }
    /// <summary>
    /// Time of the most recent ramping tick. It stops advancing during the off phase and while
    /// DynamicChangeOn is false, and it is DateTime.MinValue before the first tick.
    /// </summary>
    DateTime lastRun;
    /// <summary>
    /// Start of the current phase. MinValue is the marker for "no phase started yet".
    /// </summary>
    DateTime intervalStartTime = DateTime.MinValue;
    double baseFactor;
    IntervalState intervalState;
    Thread dynamicChangeThreadObj;
    bool isRunning;

    public void OnGetResult(object sender, ItemResultEventArgs args)
    {
      // With DynamicChangeActualReadTime false, reads are stamped with the last ramping tick, so
      // during the off phase the timestamp stays at the moment the value last changed.
      args.TimeStamp = DynamicChangeActualReadTime ? FastDateTime.Now : lastRun;
      args.ItemValue = DynamicChangeValue;
      // Only the main value reports the configurable quality; every other handler here reports
      // fixed write-allowed good quality.
      args.Quality = (DataQualities)DynamicChangeValueQuality;
    }

    public void OnSetValue(object sender, ItemValueEventArgs args)
    {
      DynamicChangeValue = args.GetValue<double>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeMaxResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = FastDateTime.Now;
      args.ItemValue = DynamicChangeMax;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeMaxValue(object sender, ItemValueEventArgs args)
    {
      DynamicChangeMax = args.GetValue<double>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeMinResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = FastDateTime.Now;
      args.ItemValue = DynamicChangeMin;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeMinValue(object sender, ItemValueEventArgs args)
    {
      DynamicChangeMin = args.GetValue<double>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeDifferenceValueResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = FastDateTime.Now;
      args.ItemValue = DynamicChangeDifferenceValue;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeDifferenceValue(object sender, ItemValueEventArgs args)
    {
      DynamicChangeDifferenceValue = args.GetValue<double>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeTimeIntervalOnResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = FastDateTime.Now;
      args.ItemValue = DynamicChangeTimeIntervalOn;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeTimeIntervalOnValue(object sender, ItemValueEventArgs args)
    {
      DynamicChangeTimeIntervalOn = args.GetValue<ushort>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeTimeIntervalOffResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = FastDateTime.Now;
      args.ItemValue = DynamicChangeTimeIntervalOff;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeTimeIntervalOffValue(object sender, ItemValueEventArgs args)
    {
      DynamicChangeTimeIntervalOff = args.GetValue<ushort>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeChangeIntervalResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = lastRun;
      args.ItemValue = DynamicChangeChangeInterval;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeChangeIntervalValue(object sender, ItemValueEventArgs args)
    {
      // The interval is read as ushort, so values written here are limited to 65535 milliseconds
      // even though the property is UInt32.
      DynamicChangeChangeInterval = args.GetValue<ushort>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeOnResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = FastDateTime.Now;
      args.ItemValue = DynamicChangeOn;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeOnValue(object sender, ItemValueEventArgs args)
    {
      DynamicChangeOn = args.GetValue<bool>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeActualReadTimeStampResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = FastDateTime.Now;
      args.ItemValue = DynamicChangeActualReadTime;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeActualReadTimeStampValue(object sender, ItemValueEventArgs args)
    {
      DynamicChangeActualReadTime = args.GetValue<bool>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetDynamicChangeValueQualityResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = lastRun;
      args.ItemValue = DynamicChangeValueQuality;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetDynamicChangeValueQualityValue(object sender, ItemValueEventArgs args)
    {
      // Read as ushort, so only quality codes up to 65535 can be written, although the property
      // and the cast in OnGetResult use 32 bits.
      DynamicChangeValueQuality = args.GetValue<ushort>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    /// <summary>
    /// With these defaults the value rises in 0.1 steps every 250 ms from 0 to about 10. That is
    /// 0.4 per second, so one ramp takes roughly 25 seconds. A 30-second on phase therefore holds
    /// one full ramp and the start of another, and 300 seconds of holding follow.
    /// </summary>
    public DynamicChange()
    {
      DynamicChangeMax = 10;
      DynamicChangeMin = 0;
      DynamicChangeOn = true;
      DynamicChangeValue = 0;
      DynamicChangeDifferenceValue = 0.1;
      DynamicChangeTimeIntervalOn = 30;
      DynamicChangeTimeIntervalOff = 300;
      DynamicChangeActualReadTime = false;
      DynamicChangeChangeInterval = 250;
      DynamicChangeValueQuality = (UInt32)(DataQualities.WriteAllowed | DataQualities.QualityGoodNoError);

      // The thread starts here, so ramping begins as soon as the object is constructed.
      // IsBackground keeps the thread from holding the process open if Stop is never called.
      isRunning = true;
      dynamicChangeThreadObj = new Thread(new ThreadStart(RunDynamicChange));
      dynamicChangeThreadObj.IsBackground = true;
      dynamicChangeThreadObj.Start();
    }

    public void Run(int updateRate)
    {
      // Not used
    }

    /// <summary>
    /// Loop body of the background thread. It does all of its own timing and takes no part in Run.
    /// </summary>
    public void RunDynamicChange()
    {
      while (isRunning)
      {
        if (DynamicChangeOn)
        {
          // The phase timer starts at the first enabled tick. It is not reset when DynamicChangeOn
          // goes false, so time spent disabled still counts toward the current phase.
          if (intervalStartTime == DateTime.MinValue)
          {
            intervalStartTime = FastDateTime.Now;
          }

          var currentTime = FastDateTime.Now;

          if (intervalState == IntervalState.On)
          {
            lastRun = FastDateTime.Now;

            // The phase switch is checked before stepping, so the tick that ends the on phase
            // still adds one last step.
            if (currentTime - intervalStartTime >= TimeSpan.FromSeconds(DynamicChangeTimeIntervalOn))
            {
              intervalState = IntervalState.Off;
              intervalStartTime = FastDateTime.Now;
            }

            // Wrap test: with Max 10 and a step of 0.1, a value of 9.95 would reach 10.05. It is
            // therefore reset to Min instead of being clamped to Max.
            if (DynamicChangeValue + DynamicChangeDifferenceValue > DynamicChangeMax)
            {
              DynamicChangeValue = DynamicChangeMin;
            }
            else
            {
              DynamicChangeValue += DynamicChangeDifferenceValue;
            }
          }
          else if (intervalState == IntervalState.Off)
          {
            // The off phase only waits. The value and lastRun stay unchanged until TimeIntervalOff
            // seconds have passed since the phase began.
            if (currentTime - intervalStartTime >= TimeSpan.FromSeconds(DynamicChangeTimeIntervalOff))
            {
              intervalState = IntervalState.On;
              intervalStartTime = FastDateTime.Now;
            }
          }
        }
        // One sleep per loop sets the tick rate. The sleep also runs while the ramp is disabled,
        // so re-enabling takes effect within one interval.
        Thread.Sleep((int)DynamicChangeChangeInterval);
      }
    }

    public void Stop()
    {
      isRunning = false;
      // Clearing isRunning lets the loop exit after its current sleep. The join allows one full
      // interval plus a second, and it returns even if the thread has not finished by then.
      dynamicChangeThreadObj.Join((int)DynamicChangeChangeInterval + 1000);
    }
  }
}
