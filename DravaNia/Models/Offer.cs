/*
 * Describes one offer with its date, active state, country, texts, coin amount, coupon and pin,
 * all as text apart from ClaimStatus and the conditions list.
 */
using System.Collections.Generic;

namespace DravaNia.Models
{

    public class Offer
    {
        public string Date { get; set; }
        public string DocId { get; set; }
        public string Active { get; set; }
        public bool ClaimStatus { get; set; }
        public string CountryId { get; set; }
        public string HeadingOne { get; set; }
        /// <summary>
        /// Each condition is a heading with its paragraph; the list is null until assigned.
        /// </summary>
        public List<ExpandableItem> Conditions  { get; set; }
        public string Image { get; set; }
        public string OfferName { get; set; }
        public string OfferSubTitle { get; set; }
        public string SaltCoins { get; set; }
        public string index { get; set; }
        public string Coupon { get; set; }
        public string Pin { get; set; }
    }
}
