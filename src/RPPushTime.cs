/*
 * Counts down against local wall-clock time. Reset sets the deadline to now plus an offset,
 * AddTime pushes it later, and GetRemainSeconds and IsExpired read what is left.
 */
using System;
using System.Timers;

public class RPPushTime
    {
    DateTime expiredTime;
    TimeSpan span;

    public RPPushTime( )
    {
        }

    public void Reset( int addHour = 0, int addMin = 0, int addSec = 0 )
    {
        expiredTime = System.DateTime.Now;
        AddTime(addHour, addMin, addSec);
        }

    public bool IsExpired( )
    {
        return GetRemainSeconds() <= 0;
        }

    public void AddTime( int addHour = 0, int addMin = 0, int addSec = 0 )
    {
        // Only positive amounts are added; zero or negative values leave the deadline unchanged.
        if ( 0 < addHour )
        {
            expiredTime = expiredTime.AddHours( addHour );
        }
        if ( 0 < addMin )
        {
            expiredTime = expiredTime.AddMinutes( addMin );
        }
        if ( 0 < addSec )
        {
            expiredTime = expiredTime.AddSeconds( addSec );
        }
    }

    public int GetRemainSeconds( )
    {
        span = expiredTime - System.DateTime.Now;
        // A positive fraction below one second reports 1, so the timer does not read as expired
        // early; larger spans are truncated, e.g. 2.7 s gives 2.
        if ( span.TotalSeconds <= 0 ) return 0;
        else if ( span.TotalSeconds < 1 ) return 1;
        else return (int)span.TotalSeconds;
    }
} // RPPushTime
