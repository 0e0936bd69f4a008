// Stand-in for the sign-in gateway's REST calls, served by the web stand-in under /np/v1/sessions/:
// "sessions;token" turns a third-party token into a gateway session, "authn_token" turns a session into
// an authentication token. Requests carry their claims as "Authorization: JWT <token>"; the claims are
// read, the signature is not checked. Anything else is refused (and the reason printed).
using System;
using System.Text;
using System.Text.Json;

namespace StandInServer
{
	public partial class WebServer
	{
		private const string GATEWAY_PATH = "/np/v1/sessions/";

		// The JSON answer, or null when refused.
		private byte[] Gateway(string strPath, string strAuthorization)
		{
			JsonElement claims;
			string strReason = Claims(strAuthorization, out claims);
			if (strReason == null && strPath == GATEWAY_PATH + "sessions;token")
			{
				JsonElement request;
				if (!claims.TryGetProperty("request", out request) || Text(request, "auth_provider_code") == "" || Text(request, "authn_token") == "")
					strReason = "no third-party token";
				else
					return JsonSerializer.SerializeToUtf8Bytes(new { session = Signed("np-session") });
			}
			else if (strReason == null && strPath == GATEWAY_PATH + "authn_token")
			{
				string[] parts = Text(claims, "access_token").Split('.');
				if (parts.Length != 3 || parts[0] != "np-session" || m_State.Sign(parts[0] + "." + parts[1]) != parts[2])
					strReason = "no gateway session";
				else
					return JsonSerializer.SerializeToUtf8Bytes(new { authn_token = Signed("np-authn") });
			}
			Console.Error.WriteLine("Gateway: refused " + strPath + ": " + (strReason ?? "unknown call"));
			return null;
		}

		// kind.issued.signature
		private string Signed(string strKind)
		{
			string strBody = strKind + "." + GameServerState.UnixNow();
			return strBody + "." + m_State.Sign(strBody);
		}

		// null when the header holds a JWT whose payload is a JSON object, else why not.
		private static string Claims(string strAuthorization, out JsonElement claims)
		{
			claims = default(JsonElement);
			string[] parts = (strAuthorization ?? "").StartsWith("JWT ") ? strAuthorization.Substring(4).Split('.') : new string[0];
			if (parts.Length != 3)
				return "no JWT";
			try
			{
				string strPayload = parts[1].Replace('-', '+').Replace('_', '/');
				claims = JsonDocument.Parse(Convert.FromBase64String(strPayload.PadRight((strPayload.Length + 3) / 4 * 4, '='))).RootElement;
				return claims.ValueKind == JsonValueKind.Object ? null : "bad JWT payload";
			}
			catch (Exception e) when (e is FormatException || e is JsonException)
			{
				return "bad JWT payload";
			}
		}

		private static string Text(JsonElement element, string strName)
		{
			JsonElement value;
			return element.TryGetProperty(strName, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : "";
		}
	}
}
