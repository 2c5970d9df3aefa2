// Stand-in for App42 custom code: runs a cloud function that the host or a test registers by name, answering its JSON as a JObject.
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace com.shephertz.app42.paas.sdk.csharp.customcode {
	public class CustomCodeService {
		public static readonly Dictionary<string, Func<string>> functions = new Dictionary<string, Func<string>>();

		internal CustomCodeService() {}

		public void RunJavaCode(string name, App42CallBack callBack) {
			ServiceAPI.Answer(callBack, () => {
				Func<string> function;
				if (!functions.TryGetValue(name, out function)) {
					throw new App42Exception("No custom code named " + name);
				}
				return JObject.Parse(function());
			});
		}
	}
}
