namespace A
{
    /// <summary>
    /// The base of the model records (ModelData): revision goes up on each change, so a view
    /// can tell it must redraw.
    /// </summary>
    public class ModelData
    {
        public int revision;
    }
}
