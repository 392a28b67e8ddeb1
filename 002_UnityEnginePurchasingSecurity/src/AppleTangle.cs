using System;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// Decoded once during static initialization. A malformed literal would make the type fail
        /// to initialize, not just make Data fail.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("qCew6RITHY8WrDwLM2nIIRDGfwsCjMYDWk32GPBDZJkw9iu/SlFI8ba+bI9aTkjcsjJcruXm/m3Q+75RiINnEblalkbJCyou1tkSUNMJdMyfHB0bFDebVZvqfnkYHC2c7y03GzE9fnhvaXR7dH58aXg9bXJxdH5kPXxzeT1+eG9pdHt0fnxpdHJzPW1kPXxubmhweG49fH5+eG1pfHN+eBAbFDebVZvqEBwcGBgdHp8cHB1B3X4uauonGjFL9scSPBPHp24EUqh6khWpPerWsTE9cm2rIhwtkape0nF4PVRzfjMsOy05Gx5IGRYOAFxtxCti3JpIxLqEpC9f5sXIbINjvE8zXbvqWlBiFUMtAhseSAA+GQUtCzebVZvqEBwcGBgdLX8sFi0UGx5Ikm6cfdsGRhQyj6/lWVXtfSWDCOgZGw4fSE4sDi0MGx5IGRcOF1xtbVTFa4IuCXi8aonUMB8eHB0cvp8cLQwbHkgZFw4XXG1tcXg9VHN+MywbHkgAExkLGQk2zXRaiWsU4+l2kG1xeD1PcnJpPV5cLQMKEC0rLSkvaXVyb3RpZCwLLQkbHkgZHg4QXG2WBJTD5FZx6Bq2Py0f9QUj5U0UzkS6GBRhCl1LDANpzqqWPiZavshyFTYbHBgYGh8cCwN1aWltbicyMmoa8WAknpZOPc4l2ayih1IXduI24U94cXR8c354PXJzPWl1dG49fnhvb3x+aXR+eD1uaXxpeHB4c2luMy1iXLWF5MzXe4E5dgzNvqb5BjfeAhstEhseSAAOHBziGRgtHhwc4i0AZy2fHGstExseSAASHBziGRkeHxx0e3R+fGl0cnM9XGhpdXJvdGlkLKoGoI5fOQ832hIAq1CBQ37VVp0KeSg+CFYIRACuierrgYPSTafcRU0tnxmmLZ8evr0eHxwfHxwfLRAbFNQEb+hAE8hiQobvOB6nSJJQQBDsOf/2zKptwhJY/DrX7HBl8PqoCgqdCTbNdFqJaxTj6XaQM1276lpQYj1eXC2fHD8tEBsUN5tVm+oQHBwcf3F4PW5pfHN5fG95PWl4b3BuPXwCmJ6YBoQgWirvtIZdkzHJrI0PxTItnN4bFTYbHBgYGh8fLZyrB5yuLitHLX8sFi0UGx5IGRsOH0hOLA5zeT1+cnN5dGl0cnNuPXJ7PWhueKwtRfFHGS+Rda6SAMN4buJ6Q3ihEoAg7jZUNQfV49OopBPEQwHL1iC1wWM/KNc4yMQSy3bJvzk+DOq8saPpbobzz3kS1mRSKcW/I+Rl4nbVFUMtnxwMGx5IAD0ZnxwVLZ8cGS0oLywpLS4rRwoQLigtLy0kLywpLTstORseSBkWDgBcbW1xeD1eeG9pPXJ7PWl1eD1pdXhzPXxtbXF0fnwrhFEwZarwkYbB7mqG72vPai1S3CA7ej2XLnfqEJ/Sw/a+MuROd0Z5aXR7dH58aXg9f2Q9fHNkPW18b2ltcXg9XnhvaXR7dH58aXRycz1caBgdHp8cEh0tnxwXH58cHB35jLQUWGMCUXZNi1yU2Wl/Fg2eXJoul5xqajN8bW1xeDN+cnAyfG1tcXh+fAstCRseSBkeDhBcbW1xeD1PcnJpTbeXyMf54c0UGiqtaGg8");
        private static int[] order = new int[] { 23,15,24,18,34,44,45,40,47,57,21,18,58,31,15,55,24,27,57,30,45,44,24,52,35,51,38,46,46,29,46,57,59,45,52,46,53,59,57,42,49,59,47,43,57,46,54,50,54,49,57,59,54,56,57,57,57,59,59,59,60 };
        private static int key = 29;

        /// <summary>
        /// Builds a fresh result on every call and caches nothing, so callers may alter the
        /// returned array without affecting later calls.
        /// </summary>
        public static byte[] Data() {
        	return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
