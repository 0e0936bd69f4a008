// Stand-in for the JSON Web Token encoder: header.payload.signature in base64url, signed RS256
// with the given RSA private key (PEM or .NET XML).
using System;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public static class JsonWebToken
{
    public static string Encode(object payload, string key)
    {
        string signingInput = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"RS256\",\"typ\":\"JWT\"}"))
            + "." + Base64Url(Encoding.UTF8.GetBytes(ToJson(payload)));
        using (RSA rsa = RSA.Create())
        {
            if (key.TrimStart().StartsWith("<")) rsa.FromXmlString(key);
            else rsa.ImportFromPem(key);
            byte[] signature = rsa.SignData(Encoding.ASCII.GetBytes(signingInput), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return signingInput + "." + Base64Url(signature);
        }
    }

    static string Base64Url(byte[] bytes)
    {
        return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    // Public properties of the value's own type, nested objects included.
    static string ToJson(object value)
    {
        if (value == null) return "null";
        if (value is string) return JsonSerializer.Serialize((string)value);
        if (value is bool) return (bool)value ? "true" : "false";
        if (value is IConvertible) return Convert.ToString(value, CultureInfo.InvariantCulture);
        StringBuilder sb = new StringBuilder("{");
        foreach (PropertyInfo p in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (sb.Length > 1) sb.Append(',');
            sb.Append(JsonSerializer.Serialize(p.Name)).Append(':').Append(ToJson(p.GetValue(value)));
        }
        return sb.Append('}').ToString();
    }
}
