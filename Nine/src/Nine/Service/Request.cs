namespace Nine.Service
{
    /// <summary>
    /// Defines the method that is being executed on a specified resource.
    /// </summary>
    public enum PackageMethod
    {
        /// <summary>
        /// The GET method means retrieve whatever information (in the form of an entity) is identified by the Request-URI.
        /// </summary>
        Get,

        /// <summary>
        /// The POST method is used to request that the origin server accept the entity enclosed in the request as a new subordinate
        /// of a resource identified by the Request-URI in the Request-Line.
        /// </summary>
        Add,

        /// <summary>
        /// The PUT method requests that the enclosed entity be stored under the supplied Request-URI.
        /// If the Request-URI refers to an already existing resource, the enclosed entity SHOULD be considered 
        /// as a modified version of the one residing on the origin server.
        /// </summary>
        Put,

        /// <summary>
        /// The DELETE method requests that the origin server delete the resource identified by the Request-URI.
        /// </summary>
        Delete,
    }

    /// <summary>
    /// Defines the return status of the response.
    /// </summary>
    public enum PackageStatus
    {
        /// <summary>
        /// The request was completed successfully.
        /// </summary>
        Ok,

        /// <summary>
        /// The request contains bad syntax or cannot be fulfilled.
        /// </summary>
        Failed,

        /// <summary>
        /// Authentication is required but was incorrect or not provided.
        /// </summary>
        Unauthorized,

        /// <summary>
        /// Precondition Failed.
        /// </summary>
        PreconditionFailed,

        /// <summary>
        /// The requested resource could not be found.
        /// </summary>
        NotFound,
    }
}
