/*
 * Generic CRUD over one entity set. Every method asks GetDbContext for a context and does its work
 * on that, so each call stands alone and nothing stays tracked between calls. Reads return queries
 * that run when they are enumerated, and each write ends with one SaveChanges. A concurrency
 * conflict on a FileDetails or FolderDetails entry resets that entry's original values to what the
 * database now holds. Insert then returns normally, while Delete and Update rethrow.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;
using System.Collections.Generic;
using System.Linq;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    /// <summary>
    /// Class for operations on the database
    /// </summary>
    public class BaseRepository<T> : IBaseRepository<T> where T : BaseEntity
    {
        #region Public Methods

        /// <summary>
        /// Returns the set itself, so the query runs each time the result is enumerated, against a
        /// context opened for this call.
        /// </summary>
        public virtual IEnumerable<T> GetAll()
        {
            return GetDbContext().Set<T>();
        }

        /// <summary>
        /// The predicate stays an expression, so the filter becomes part of the database query
        /// rather than running in memory; nothing runs until the result is enumerated.
        /// </summary>
        public virtual IEnumerable<T> Search(System.Linq.Expressions.Expression<System.Func<T, bool>> predicate)
        {
            return GetDbContext().Set<T>().Where(predicate);
        }

        /// <summary>
        /// All entities go in one SaveChanges, and a conflict is not caught here.
        /// </summary>
        public virtual void Insert(IEnumerable<T> entityList)
        {
            DbContext con = GetDbContext();
            con.Set<T>().AddRange(entityList);
            con.SaveChanges();
        }

        public virtual void Insert(T entity)
        {
            try {
                DbContext con = GetDbContext();
                con.Set<T>().Add(entity);
                con.SaveChanges();
            } catch (DbUpdateConcurrencyException ex) {
                // Only FileDetails and FolderDetails entries are reset, and the exception is not
                // rethrown, so Insert returns normally after a conflict with the entity unsaved.
                foreach (EntityEntry entry in ex.Entries) {
                    if ((entry.Entity is FileDetails) || (entry.Entity is FolderDetails)) {
                        PropertyValues proposedValues = entry.CurrentValues;
                        PropertyValues databaseValues = entry.GetDatabaseValues();
                        foreach (var property in proposedValues.Properties) {
                            var proposedValue = proposedValues[property];
                            var databaseValue = databaseValues[property];
                        }
                        entry.OriginalValues.SetValues(databaseValues);
                    }
                }
            }
        }

        /// <summary>
        /// Removing an entity that is not tracked attaches it first, so only its ID is needed.
        /// Conflicts reset original values as in Insert and are then rethrown.
        /// </summary>
        public virtual void Delete(T entity)
        {
            try {
                DbContext con = GetDbContext();
                con.Set<T>().Remove(entity);
                con.SaveChanges();
            } catch (DbUpdateConcurrencyException ex) {
                foreach (EntityEntry entry in ex.Entries) {
                    if ((entry.Entity is FileDetails) || (entry.Entity is FolderDetails)) {
                        PropertyValues proposedValues = entry.CurrentValues;
                        PropertyValues databaseValues = entry.GetDatabaseValues();
                        // No values come back when the row is already gone, for example deleted by
                        // another caller; the exception is then rethrown at once, and entries not
                        // yet reset are skipped.
                        if (databaseValues == null) throw;
                        foreach (var property in proposedValues.Properties) {
                            var proposedValue = proposedValues[property];
                            var databaseValue = databaseValues[property];
                        }
                        entry.OriginalValues.SetValues(databaseValues);
                    }
                }
                throw;
            }
        }

        public virtual void Delete(List<T> entityList)
        {
            try {
                DbContext con = GetDbContext();
                // All entities are removed in one SaveChanges, so a single conflict fails the
                // whole call.
                con.Set<T>().RemoveRange(entityList);
                con.SaveChanges();
            } catch (DbUpdateConcurrencyException ex) {
                foreach (EntityEntry entry in ex.Entries) {
                    if ((entry.Entity is FileDetails) || (entry.Entity is FolderDetails)) {
                        PropertyValues proposedValues = entry.CurrentValues;
                        PropertyValues databaseValues = entry.GetDatabaseValues();
                        // As in Delete(T), a row already gone from the database makes the
                        // exception rethrow at once.
                        if (databaseValues == null) throw;
                        foreach (var property in proposedValues.Properties) {
                            var proposedValue = proposedValues[property];
                            var databaseValue = databaseValues[property];
                        }
                        entry.OriginalValues.SetValues(databaseValues);
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Marks every property modified, so all columns are written, not just the ones that
        /// changed. A conflict resets original values and is then rethrown.
        /// </summary>
        public virtual void Update(T entity)
        {
            try {
                DbContext con = GetDbContext();
                con.Entry(entity).State = EntityState.Modified;
                con.SaveChanges();
            } catch (DbUpdateConcurrencyException ex) {
                foreach (EntityEntry entry in ex.Entries) {
                    if ((entry.Entity is FileDetails) || (entry.Entity is FolderDetails)) {
                        PropertyValues proposedValues = entry.CurrentValues;
                        PropertyValues databaseValues = entry.GetDatabaseValues();
                        if (databaseValues == null) throw;
                        foreach (var property in proposedValues.Properties) {
                            var proposedValue = proposedValues[property];
                            var databaseValue = databaseValues[property];
                        }
                        entry.OriginalValues.SetValues(databaseValues);
                    }
                }
                throw;
            }
        }

        public virtual void Update(List<T> entityList)
        {
            try {
                DbContext con = GetDbContext();
                // UpdateRange marks entities that have an ID as Modified, but those whose
                // generated ID is still 0 as Added, so an entity with ID 0 is inserted rather than
                // updated.
                con.Set<T>().UpdateRange(entityList);
                con.SaveChanges();
            } catch (DbUpdateConcurrencyException ex) {
                foreach (EntityEntry entry in ex.Entries) {
                    if ((entry.Entity is FileDetails) || (entry.Entity is FolderDetails)) {
                        PropertyValues proposedValues = entry.CurrentValues;
                        PropertyValues databaseValues = entry.GetDatabaseValues();
                        if (databaseValues == null) throw;
                        foreach (var property in proposedValues.Properties) {
                            var proposedValue = proposedValues[property];
                            var databaseValue = databaseValues[property];
                        }
                        entry.OriginalValues.SetValues(databaseValues);
                    }
                }
                // Rethrown after the reset, as in the other Delete and Update methods, so the
                // caller sees every conflict.
                throw;
            }
        }

        /// <summary>
        /// Count becomes part of the query, so the database counts the rows without loading them.
        /// </summary>
        public int GetCount()
        {
            DbContext con = GetDbContext();
            return con.Set<T>().Count();
        }

        /// <summary>
        /// Returns null when no row has this ID, since FirstOrDefault gives the default of a
        /// reference type.
        /// </summary>
        public T GetByID(long id)
        {
            DbContext con = GetDbContext();
            return con.Set<T>().Where(entity => entity.ID == id).FirstOrDefault();
        }

        /// <summary>
        /// Returns null here. Every method above calls it once per operation, so a subclass such as
        /// BaseFileSystemRepository must override it to give them a context.
        /// </summary>
        public virtual DbContext GetDbContext()
        {
            return null;
        }

        #endregion Public Methods
    }
}
