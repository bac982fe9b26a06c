/*
 * Declares a memberless marker attribute that can be applied only to classes.
 */
using System;

namespace Repository.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NotTemplatableAttribute : Attribute
    {
    }
}
