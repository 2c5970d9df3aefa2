// Stand-in for the App42 SDK's other namespaces: the user and social services are built but never called, and the rest are imported with nothing used (a namespace exists only while it holds a type).
namespace com.shephertz.app42.paas.sdk.csharp.user {
	public class UserService {
		internal UserService() {}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.social {
	public class SocialService {
		internal SocialService() {}
	}
}

namespace com.shephertz.app42.paas.sdk.csharp.logger {
	internal class Placeholder {}
}

namespace com.shephertz.app42.paas.sdk.csharp.product.iap {
	internal class Placeholder {}
}

namespace App42.ServiceApi.Json.Lib {
	internal class Placeholder {}
}
