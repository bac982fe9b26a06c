/*
 * Pairs a seed ID with an app name and derives the app file name by appending .qvf, so Name X
 * gives X.qvf.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Seeding
{
    public class SeededDefaultApp
    {
        public Guid SeedId { get; private set; }
        public string Name { get; private set; }
        public string FileName { get { return this.Name + ".qvf"; } }

        public SeededDefaultApp(Guid seedId, String name)
        {
            this.SeedId = seedId;
            this.Name = name;
        }
    }
}
