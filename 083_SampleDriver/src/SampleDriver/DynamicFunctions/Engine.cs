/*
 * Models a value that approaches EngineMax along an exponential curve. Each Run call made while
 * EngineOn is true closes a fixed fraction of the remaining gap, and that fraction is 5 times the
 * update rate divided by EngineTimeToMax. The handlers expose the value and its settings, and
 * reads are stamped with the time of the last Run.
 */
using System;
using RaldeRen.Driver;
using RaldeRen.Runtime;

namespace SampleDriver.DynamicFunctions
{
  class Engine : ISampleObject, IDynamicObject
  {
    double EngineValue { get; set; }
    double EngineMax { get; set; }
    uint EngineTimeToMax { get; set; }
    bool EngineOn { get; set; }

    DateTime lastRun;
    DateTime startTime;
    double baseFactor;

    public void OnGetResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = lastRun;
      args.ItemValue = EngineValue;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    /// <summary>
    /// A written value becomes the new starting point, and later Run calls move it toward EngineMax
    /// from either side.
    /// </summary>
    public void OnSetValue(object sender, ItemValueEventArgs args)
    {
      EngineValue = args.GetValue<double>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetEngineMaxResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = lastRun;
      args.ItemValue = EngineMax;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetEngineMaxValue(object sender, ItemValueEventArgs args)
    {
      EngineMax = args.GetValue<double>();
      startTime = FastDateTime.Now;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetEngineTimeToMaxResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = lastRun;
      args.ItemValue = EngineTimeToMax;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetEngineTimeToMaxValue(object sender, ItemValueEventArgs args)
    {
      EngineTimeToMax = args.GetValue<uint>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnGetEngineOnResult(object sender, ItemResultEventArgs args)
    {
      args.TimeStamp = lastRun;
      args.ItemValue = EngineOn;
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public void OnSetEngineOnValue(object sender, ItemValueEventArgs args)
    {
      EngineOn = args.GetValue<bool>();
      args.Quality = DataQualities.WriteAllowed | DataQualities.QualityGoodNoError;
    }

    public Engine()
    {
      EngineMax = 90;
      EngineOn = true;
      EngineTimeToMax = 60000;
      startTime = FastDateTime.Now;
    }

    public void Run(int updateRate)
    {
      if (EngineOn)
      {
        lastRun = FastDateTime.Now;
        // A zero EngineTimeToMax would divide by zero, so in that case the value stays unchanged
        // while lastRun still advances.
        if (EngineTimeToMax != 0)
        {
          // Example: updateRate 100 with the default 60000 gives 500/60000, about 0.0083. Starting
          // from 0 toward 90, the first call adds 0.75, and each later step is smaller. The
          // fraction stays below 1 only while 5 times updateRate is less than EngineTimeToMax.
          baseFactor = 5 * updateRate;
          EngineValue += (EngineMax - EngineValue) * (baseFactor / EngineTimeToMax);
        }
      }
    }

    public void Stop()
    {
      // Not used
    }
  }
}
