using System.Runtime.CompilerServices;
using Services;

namespace Login3
{
	internal partial class LoginForm
	{
		internal partial class Credentials
		{
			/// <summary>
			/// The token lives in a plain field behind get and set methods, not a property;
			/// SetToken overwrites any earlier value, null included. It is sent with the
			/// registration data.
			/// </summary>
			[Newtonsoft.Json.JsonProperty]
			private string token;

			public string UserId
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get;
				[MethodImpl(MethodImplOptions.NoInlining)]
				set;
			}

			public string Pwd
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get;
				[MethodImpl(MethodImplOptions.NoInlining)]
				set;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public string GetToken()
			{
				return token;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetToken(string value)
			{
				token = value;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Credentials()
			{
				Startup.EnsureStringsLoaded();
			}
		}
	}
}
