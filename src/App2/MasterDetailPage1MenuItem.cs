/*
 * Data for one menu row: an Id, a Title, and a page type that starts as MasterDetailPage1Detail.
 */
using System;

namespace App2
{
    public class MasterDetailPage1MenuItem
    {
        public MasterDetailPage1MenuItem()
        {
            TargetType = typeof(MasterDetailPage1Detail);
        }
        public int Id { get; set; }
        public string Title { get; set; }

        public Type TargetType { get; set; }
    }
}
