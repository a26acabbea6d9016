/*
 * Keeps one timing registry per name and collects how long named code sections take. Callers get
 * an instance through GetBenchMarker, pass the object from StartNewWatch back to StopWatch, and
 * read the results through GetCsvReport. Each stop adds the elapsed seconds to a _Counter keyed by
 * the watch name, under a per-instance lock. A registry is switched on or off once, when it is
 * created, and a disabled one hands out null watches that StopWatch ignores.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace SELVARA.Console
{
  public class BenchMarker
  {
    /// <summary>
    /// The Name set here becomes the key of the counter that StopWatch updates.
    /// </summary>
    public class _Stopwatch : Stopwatch
    {
      string name;
      public string Name
      {
        get { return name; }
        set { name = value; }
      }
    }

    public class _Counter
    {
      string name;
      public string Name
      {
        get  {  return name;  }
      }

      int count = 0;
      public int Count
      {
        get { return count; }
      }

      double totalSpan = 0;
      public double TotalSpan
      {
        get { return totalSpan; }
      }

      double maxSpan = 0;
      public double MaxSpan
      {
        get { return maxSpan; }
      }

      double minSpan = 0;
      public double MinSpan
      {
        get { return minSpan; }
      }
      double avgSpan;
      public double AvgSpan
      {
        get 
        { 
          // The average is computed when read, and a counter with no calls gives 0. For example, a
          // total of 3.0 over 4 calls gives 0.75.
          if (count > 0)
            return totalSpan / count;
          return 0;
        }
      }

      public _Counter(string name)
      {
        this.name = name;
      }


      public void AddSpan(double span)
      {
        if (span > this.maxSpan)
          this.maxSpan = span;

        // A minimum of 0 means no span has been recorded yet. For spans 0.2 then 0.1 the minimum
        // becomes 0.2 and then 0.1.
        if (this.minSpan == 0  ||  this.minSpan > span)
          this.minSpan = span;

        this.totalSpan += span;
        this.count++;
      }

      /// <summary>
      /// The copy holds the four running values as they are now and does not change with later
      /// AddSpan calls.
      /// </summary>
      public  _Counter Clone()
      {
        _Counter counter = new  _Counter(this.name);
        counter.count = this.count;
        counter.totalSpan = this.totalSpan;
        counter.minSpan = this.minSpan;
        counter.maxSpan = this.maxSpan;

        return counter;
      }

    }


    /// <summary>
    /// Shared by the whole process and locked on itself while GetBenchMarker checks and adds
    /// entries.
    /// </summary>
    static Dictionary<string, BenchMarker> dicAllBenchMarkers = new Dictionary<string, BenchMarker>();

    string name;
    Dictionary<string, _Counter> dicBenchMarkCounters;
    public bool Enabled
    {
      get { return enabled; }
    }
    readonly object lockObj = new object();
    private bool enabled = false;


    private BenchMarker() { }

    private BenchMarker(string name)
    {
      this.name = name;

      // The counter dictionary exists only when the registry is enabled, so GetCsvReport and Clear
      // check it for null.
      enabled = Tools.DebugOptionOn("BenchMarker", name);
      if (enabled)
        dicBenchMarkCounters = new Dictionary<string,_Counter>();
    }

    public object StartNewWatch(string name)
    {
      _Stopwatch watch = null;
      if (enabled)
      {
        watch = new _Stopwatch();
        watch.Name = name;
        watch.Start();
      }
      return watch;
    }



    public void StopWatch(object objWatch)
    {
      StopWatch(objWatch, null);
    }
    public void StopWatch(object objWatch, string threadInfo)
    {
      // A null or foreign object fails the cast and is ignored, so stops on a disabled registry do
      // nothing.
      _Stopwatch watch = objWatch as _Stopwatch;
      
      if (watch != null)
      {
        watch.Stop();
        lock (lockObj)
        {
          if (!dicBenchMarkCounters.ContainsKey(watch.Name))
          {
            dicBenchMarkCounters[watch.Name] = new _Counter(watch.Name);
          }
          dicBenchMarkCounters[watch.Name].AddSpan(watch.Elapsed.TotalSeconds);
        }
      }
    }

    public string GetCsvReport()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("Counter Name, Times Called, Total Span, Min. Span, Max. Span, Avg. Span\r\n");

      lock (lockObj)
      {
        if (dicBenchMarkCounters != null)
        {
          foreach (_Counter counter in dicBenchMarkCounters.Values)
          {
            // The #.#### format rounds to four decimals and drops a leading zero, so 0.123456
            // prints as .1235 and 0 prints as empty.
            sb.Append(string.Format("{0},{1},{2:#.####},{3:#.####},{4:#.####},{5:#.####}\r\n",
              counter.Name, counter.Count, counter.TotalSpan, counter.MinSpan, counter.MaxSpan, counter.AvgSpan));
          }
        }
      }
      return sb.ToString();
    }

    public void Clear()
    {
      lock (lockObj)
      {
        if (dicBenchMarkCounters != null)
          dicBenchMarkCounters.Clear();
      }
    }



    public static BenchMarker GetBenchMarker(string name)
    {
      lock (dicAllBenchMarkers)
      {
        if (!dicAllBenchMarkers.ContainsKey(name))
        {
          BenchMarker benchMarker = new BenchMarker(name);
          dicAllBenchMarkers.Add(name, benchMarker);
        }
        return dicAllBenchMarkers[name];
      }
    }
  }
}
