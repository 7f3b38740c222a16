/*
 * Generic data-access contract for any BaseEntity type. It covers reads, searches that take an
 * expression tree so a query provider can translate them, single and batch writes, a row count,
 * and access to the underlying DbContext.
 */
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using PrinoVex.Web.FileSystem.DataProvider.Reposities;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    public interface IBaseRepository<T> where T : BaseEntity
    {
        IEnumerable<T> GetAll();
        IEnumerable<T> Search(Expression<Func<T, bool>> predicate);
        T GetByID(long ID);

        void Insert(IEnumerable<T> entityList);
        void Insert(T entity);

        void Delete(T entity);
        void Delete(List<T> entityList);

        void Update(T entity);
        void Update(List<T> entityList);

        int GetCount();
    
        DbContext GetDbContext();
    }
}
