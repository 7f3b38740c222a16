using System.Collections.Generic;

namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Lists the items a query selects; Initialize takes the query, GetPageData gives the items.
    /// </summary>
    public interface IPageIterator<T>
    {
        bool Initialize(ProviderQuery ProviderQuery);
        List<T> GetPageData();
    }
}
