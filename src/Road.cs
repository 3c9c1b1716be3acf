/// <summary>
/// Holds one road's car counts and its lanes behind get and set pairs; the count setters clamp
/// negatives to zero, and set_laneList keeps the given array by reference.
/// </summary>
public class Road {
    public int visibleCarCount, currentCarCount;
	public Lane[] lanes;
    
    public Road ()
    {
        currentCarCount = 0;
    }
    public void set_visibleCarCount(int n)
    {
        visibleCarCount = n >= 0 ? n : 0;
    }
    public void set_currentCarCount(int n)
    {
        currentCarCount = n >= 0 ? n : 0;
    }
    public void set_laneList(Lane[] l)
    {
        lanes = l;
    }
    public int get_visibleCarCount()
    {
        return visibleCarCount;
    }
    public int get_currentCarCount()
    {
        return currentCarCount;
    }
    public Lane[] get_lanes()
    {
        return lanes;
    }
}
