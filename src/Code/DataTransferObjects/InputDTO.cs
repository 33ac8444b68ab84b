namespace DTO
{
    //store the indicator inputs of one day
    public class InputDTO
    {
        /// <summary>
        /// Equals Input[0].
        /// </summary>
        public double CurClosePrice { get; set; }
        /// <summary>
        /// Holds 13 values, ordered as the type 6 training columns.
        /// </summary>
        public double[] Input { get; set; }
    }
}
