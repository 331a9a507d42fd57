/*
 * Plain data holder with public fields only and no logic.
 */
using System.Collections.Generic;

public class TimeControl
{
    public int time;
    public int perMove;
    public int delay;
    public List<Increment> increments;

    public class Increment
    {
    }
}
