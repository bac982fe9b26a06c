/*
 * Declares a yes-or-no check of a path against an expected folder path.
 */
using System;

namespace Repository.Core.StaticContent
{
    public interface IStaticContentUtil
    {
        bool IsExpectedFolder(string path, string expectedPath);
    }
}
