using System;
using System.Runtime.Remoting;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.JsonRpc;
using Repository.Core.Exceptions;

namespace Repository.Core.Engine
{
	/// <summary>
	/// Exception translation for exceptions returned over Engine RPC.
	/// </summary>
	public static class EngineExceptionTranslation
	{
		/// <summary>
		/// Translates exceptions thrown on the engine side to exceptions which Repository is able to handle.
		/// </summary>
		/// <param name="exception">Any exception (preferably <see cref="MethodInvocationException"/>).</param>
		/// <returns>The exception translated into a repository exception.</returns>
		public static Exception TranslateException(Exception exception)
		{
			// The engine error code maps to a repository exception: 400 becomes validation failed,
			// 403 becomes security, 404 becomes entity not found, and anything else becomes
			// EngineQixException, which keeps the code and parameter.
			var methodInvocationException = exception as MethodInvocationException;
			if (methodInvocationException != null)
			{
				switch (methodInvocationException.InvocationError.Code)
				{
					case 400:
						return new ValidationFailedException(() => methodInvocationException.Message);
					case 403:
						return new SecurityException(() => methodInvocationException.Message);
					case 404:
						return new EntityNotFoundException(() => methodInvocationException.Message);
					default:
						return new EngineQixException(() => methodInvocationException.InvocationError.Message, methodInvocationException.InnerException, methodInvocationException.InvocationError.Parameter, methodInvocationException.InvocationError.Code);
				}
			}
			// Errors that did not come from the engine become a ServerException and keep only the
			// message.
			return new ServerException(exception.Message);
		}
	}
}
