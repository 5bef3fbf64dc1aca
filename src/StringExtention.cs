/*
 * String helpers for checking substrings, turning text into byte streams and converting line
 * endings.
 */
using System.IO;
using System.Text;

public static class StringExtention {
    /// <summary>
    ///  주어진 문자열이 모두 포함되었는지 여부
    /// </summary>
    public static bool Contains(this string self, string[] contains) {
        foreach (var contain in contains) {
            if (false == self.Contains(contain)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    ///  문자열이 주어진 순서로 존재하는지 결과 반환
    /// </summary>
    public static int IndexOfSequence(this string self, string[] values) {
        // Each search starts one past the previous match, so the pieces must appear in order; for
        // "a-b-c" with {"b","c"} it finds b at 2, then c at 4, and returns 4. An empty array
        // returns -1.
        int found = -1;
        foreach (var value in values) {
            found = self.IndexOf(value, found + 1);
            if (-1 == found) {
                return -1;
            }
        }

        return found;
    }


    public static MemoryStream ToStream(this string self) {
        return self.ToStream(Encoding.UTF8);
    }

    public static MemoryStream ToStream(this string self, Encoding encoding) {
        return new MemoryStream(encoding.GetBytes(self));
    }


    public static string ToWindowsCRLF(this string self) {
        // Existing CRLF pairs are first collapsed to LF so the second replace does not turn them
        // into CR CR LF.
        return self.Replace("\r\n", "\n").Replace("\n", "\r\n");
    }

    public static string ToUnixLF(this string self) {
        return self.Replace("\r\n", "\n");
    }

    public static bool IsNullOrEmpty(this string self) {
        return string.IsNullOrEmpty(self);
    }

    /// <summary>
    /// Only the first occurrence is removed, and the input is returned unchanged when the text is
    /// absent.
    /// </summary>
    public static string Remove(this string self, string text) {
        int nPos = self.IndexOf(text);

        if(-1 == nPos) {
            return self;
        }

        return self.Remove(nPos, text.Length);
    }
    
    public static string Format(this string self, string format, params object[] args) {
        return string.Format(format, args);
    }
}
