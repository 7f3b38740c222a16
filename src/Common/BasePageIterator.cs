using System.Collections.Generic;

namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Base of the page iterators.
    /// </summary>
    public abstract class BasePageIterator<T> : IPageIterator<T>
    {
        public abstract bool Initialize(ProviderQuery ProviderQuery);
        public abstract List<T> GetPageData();
    }
}
