/*
 * Gives one DbContext with a DbSet for each model class here except FactorViewModel, plus further
 * sets. A caller creates a context, queries or changes entities through its sets and saves through
 * the DbContext. The navigation properties on the model classes are filled from the relations held
 * in the mapping, not from code in these classes.
 */
namespace admin.elravel.gov.vn.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    /// <summary>
    /// Context used for all reads and writes; its mapping comes from the connection string named
    /// ralvevanEntities.
    /// </summary>
    public class ralvevanEntities : DbContext
    {
        /// <summary>
        /// The name= form makes Entity Framework look the connection string up in the application
        /// configuration and fail if it is missing, instead of creating a database by convention.
        /// </summary>
        public ralvevanEntities()
            : base("name=ralvevanEntities")
        {
        }
    
        /// <summary>
        /// Throwing here blocks Code First model building. The model must come from the mapping
        /// metadata referenced by the connection string, and a plain connection string without it
        /// ends in this exception.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Sets are virtual, so a subclass can override them. Set names mostly, but not always,
        /// follow the class names, such as CATEGORIES for CATEGORy and GALLERies for GALLERY.
        /// </summary>
        public virtual DbSet<ADMISSION> ADMISSIONs { get; set; }
        public virtual DbSet<ANSWER> ANSWERs { get; set; }
        public virtual DbSet<ANSWER_TYPE> ANSWER_TYPE { get; set; }
        public virtual DbSet<CATEGORy> CATEGORIES { get; set; }
        public virtual DbSet<COMMENT> COMMENTS { get; set; }
        public virtual DbSet<CONFIG_LAYOUT> CONFIG_LAYOUT { get; set; }
        public virtual DbSet<CONFIG_MENU> CONFIG_MENU { get; set; }
        public virtual DbSet<CONFIG_SLIDE> CONFIG_SLIDE { get; set; }
        public virtual DbSet<CONFIG_VIDEO> CONFIG_VIDEO { get; set; }
        public virtual DbSet<CONTACT> CONTACTs { get; set; }
        public virtual DbSet<DEFAULT_META_TAG> DEFAULT_META_TAG { get; set; }
        public virtual DbSet<DEPENDENT_UNITS> DEPENDENT_UNITS { get; set; }
        public virtual DbSet<DOCUMENT_TYPE> DOCUMENT_TYPE { get; set; }
        public virtual DbSet<DOCUMENT> DOCUMENTS { get; set; }
        public virtual DbSet<FILE_ATTACH> FILE_ATTACH { get; set; }
        public virtual DbSet<FILE_IMG> FILE_IMG { get; set; }
        public virtual DbSet<GALLERY> GALLERies { get; set; }
        public virtual DbSet<GALLERY_DETAIL> GALLERY_DETAIL { get; set; }
        public virtual DbSet<LEVEL_TRIAL> LEVEL_TRIAL { get; set; }
        public virtual DbSet<LINK_CONFIG> LINK_CONFIG { get; set; }
        public virtual DbSet<META_TAG> META_TAG { get; set; }
        public virtual DbSet<POST> POSTS { get; set; }
        public virtual DbSet<STATISTICS_VISITOR> STATISTICS_VISITOR { get; set; }
        public virtual DbSet<STATUS> STATUS { get; set; }
        public virtual DbSet<sysdiagram> sysdiagrams { get; set; }
        public virtual DbSet<TAG> TAGS { get; set; }
        public virtual DbSet<TRAIL_CALENDAR> TRAIL_CALENDAR { get; set; }
        public virtual DbSet<TYPE_TAG> TYPE_TAG { get; set; }
        public virtual DbSet<USER_PROFILE> USER_PROFILE { get; set; }
        public virtual DbSet<USER_RIGHTS> USER_RIGHTS { get; set; }
        public virtual DbSet<USER_TOKEN> USER_TOKEN { get; set; }
        public virtual DbSet<USER> USERS { get; set; }
        public virtual DbSet<CAP_THU_TUC> CAP_THU_TUC { get; set; }
        public virtual DbSet<THU_TUC_HANH_CHINH> THU_TUC_HANH_CHINH { get; set; }
        public virtual DbSet<MAP_THU_TUC_FILE> MAP_THU_TUC_FILE { get; set; }
        public virtual DbSet<FILE_THU_TUC> FILE_THU_TUC { get; set; }
    }
}
