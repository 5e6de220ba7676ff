namespace ZK_DAL
{
    public class CommonHelper
    {
        /// <summary>
        /// The object as an int; 0 where it is null or not a number.
        /// </summary>
        public static int ObjToInt(object obj)
        {
            int result;
            if (obj == null || !int.TryParse(obj.ToString(), out result))
                return 0;
            return result;
        }
    }
}
