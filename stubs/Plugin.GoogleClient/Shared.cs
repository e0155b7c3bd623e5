// Stands in for Plugin.GoogleClient.Shared: the sign-in result and the network error the callers catch.
using System;

namespace Plugin.GoogleClient.Shared
{
    public class GoogleUser
    {
        public string Email { get; set; }
        public string Name { get; set; }
    }

    public class GoogleResponse<T>
    {
        public GoogleResponse(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }

    /// <summary>
    /// Thrown when sign-in cannot reach Google; the device is always online, so sign-in never throws it.
    /// </summary>
    public class GoogleClientSignInNetworkErrorException : Exception
    {
    }
}
