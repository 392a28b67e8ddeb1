using System;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data = System.Convert.FromBase64String("OPQdikytmYHH266KIRcLtax3PxcJxXO+9GqZjPhAZ+bps9cxpwqdsSn+I9u6cX6CrJUSbXO8M1jiwzEVODLssgqFIWbypJ6lmgRDLPe/t4NM/n1eTHF6dVb6NPqLcX19fXl8f/59c3xM/n12fv59fXzyxjy9aG2TPLQQzXr2JD1CXwiSw7smoRGqLx4s6yD9zrpY2uZgpuANFSfFOAcz4V6yIkch2uHw8Q8emqI4q1s4Eepm2ToeTDSsW/qSoPYkNe4/6PCMQkCshgpsRZl5+4CP5QdqiNHELFIlWUPg+T1IUMXlEvm/uJRsuG0UluCwp+ijLi5mkl49D5oFvASblWwj6PQUw6pHwTnEKPO00KJ2njNoLRqyydvE+29y77nkU35/fXx9");
        private static int[] order = new int[] { 5,4,8,11,5,5,13,7,9,11,13,13,13,13,14 };
        private static int key = 124;

        /// <summary>
        /// Rebuilds the bytes on each call and stores no result.
        /// </summary>
        public static byte[] Data() {
        	return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
