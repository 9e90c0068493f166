/*
 * Holds one promoted app's name, link, icon URL, id, package name and selection score; the fields
 * are public and serializable, and the constructor only copies its arguments.
 */
using System;
using UnityEngine;

[Serializable]
public class AppPromotionData
{
    [SerializeField]
    public string name;
    [SerializeField]
    public string link;
    [SerializeField]
    public string image;
    [SerializeField]
    public string id;
    [SerializeField]
    public string package;
    [SerializeField]
    public int score;

    public AppPromotionData(string id, string name, string package, string image, string link, int score)
    {
        this.id = id;
        this.name = name;
        this.link = link;
        this.image = image;
        this.package = package;
        this.score = score;
    }

}
