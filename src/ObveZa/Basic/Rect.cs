/*
 * Exposes one static, writable UnityEngine.Rect that every caller shares and can overwrite.
 */
namespace ObveZa.Basic
{
    public static class Rect
    {
        public static UnityEngine.Rect temporary = new UnityEngine.Rect();
    }
}
