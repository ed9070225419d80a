/*
 * Holds one talk's title, speaker, downloaded flag and marked flag, mapped by LINQ to SQL onto
 * rows of the TEDTalks table and by ObjectListView onto list columns. The Storage settings let
 * LINQ to SQL use the private fields directly instead of the setters.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using BrightIdeasSoftware;

namespace Teddy
{
    [Table(Name = "TEDTalks")]
    class TEDTalk
    {
        private Boolean _Marked;
        private string _Title;
        private string _Speaker;
        private Boolean _Downloaded;

        /// <summary>
        /// Marked is left unset, so a new talk starts unmarked (false).
        /// </summary>
        public TEDTalk(string _t, string _s, Boolean _d)
        {
            _Title = _t;
            _Speaker = _s;
            _Downloaded = _d;
        }

        /// <summary>
        /// This is the only column not set IsEditable = false, so the user may edit it in the list.
        /// </summary>
        [OLVColumn(Name = "Marked", Title = "")]
        [Column(Storage = "_Marked")]
        public Boolean Marked
        {
            get { return _Marked; }
            set { _Marked = value; }
        }

        /// <summary>
        /// Title is the primary key, so each stored talk needs a distinct title.
        /// </summary>
        [OLVColumn(Name = "Title", Title = "Title", IsEditable = false)]
        [Column(IsPrimaryKey = true, Storage = "_Title")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [OLVColumn(Name = "Speaker", Title = "Speaker", IsEditable = false)]
        [Column(Storage = "_Speaker")]
        public string Speaker
        {
            get { return _Speaker; }
            set { _Speaker = value; }
        }

        [OLVColumn(Name = "Downloaded", Title = "", IsEditable = false)]
        [Column(Storage = "_Downloaded")]
        public Boolean Downloaded
        {
            get { return _Downloaded; }
            set { _Downloaded = value; }
        }

    }
}
