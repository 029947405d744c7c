/*
 * Carries one Purpose value, which validation rejects when null, empty or whitespace.
 */
using System.ComponentModel.DataAnnotations;

namespace admin.elravel.gov.vn.Models
{
    public class FactorViewModel
    {
        [Required]
        [Display(Name = "Purpose")]
        public string Purpose { get; set; }
    }
}
