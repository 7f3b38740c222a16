/*
 * Base of every stored entity: a long key that the database generates, settable only from within
 * this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.FileSystem.DataProvider
{
    public abstract class BaseEntity
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public long ID { get; private set; }
    }
}
