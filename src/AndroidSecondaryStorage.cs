/*
 * Stores string values as Base64 text, one file per key, under Application.persistentDataPath.
 * SetKey, GetKey and Exists all turn the key into a file name the same way: trim, replace spaces
 * with underscores, then require a match with IsAlphanumeric, throwing FormatException otherwise.
 * A failed write is logged rather than thrown, and a failed read makes GetKey return the caller's
 * default.
 */
using System;
using System.IO;
using UnityEngine;
using System.Text.RegularExpressions;
using EduUtils.Common;

public static class AndroidSecondaryStorage
{
    private static string GetStoragePath()
    {
        return Application.persistentDataPath;
    }

    public static void SetKey(string name, string value)
    {
        // Replace spaces with underscores and trim
        string sanitizedName = name.Trim().Replace(' ', '_');

        if (!IsAlphanumeric(sanitizedName))
        {
            throw new FormatException($"The key name '{sanitizedName}' contains non-alphanumeric characters. " +
                "It must only contain A-Z, a-z, 0-9.");
        }

        // The pattern admits no path separators, so the file always sits directly in the storage
        // folder.
        string filePath = Path.Combine(GetStoragePath(), sanitizedName);
        string base64Value = StringUtils.Base64Encode(value);

        try
        {
            string directoryPath = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // Overwrites any earlier value stored under the same key.
            File.WriteAllText(filePath, base64Value);
        }
        catch (IOException ex)
        {
            Debug.LogError($"Failed to write file {filePath}: {ex.Message}");
        }
    }

    public static string GetKey(string name, string defaultValue)
    {
        // Replace spaces with underscores and trim
        string sanitizedName = name.Trim().Replace(' ', '_');

        if (!IsAlphanumeric(sanitizedName))
        {
            throw new FormatException($"The key name '{sanitizedName}' contains non-alphanumeric characters. " +
                "It must only contain A-Z, a-z, 0-9.");
        }

        string filePath = Path.Combine(GetStoragePath(), sanitizedName);

        if (File.Exists(filePath))
        {
            try
            {
                // An IOException from reading or a FormatException from decoding is logged, and
                // control falls through to the default.
                return StringUtils.Base64Decode(File.ReadAllText(filePath));
            }
            catch (IOException ex)
            {
                Debug.LogError($"Failed to read file {filePath}: {ex.Message}");
            }
            catch (FormatException ex)
            {
                Debug.LogError($"Failed to decode Base64 content from {filePath}: {ex.Message}");
            }
        }

        // Reached when the file is missing or when reading or decoding failed.
        return defaultValue;
    }

    public static bool IsAlphanumeric(string input)
    {
        // Underscore and hyphen pass alongside letters and digits, and the plus needs at least one
        // character, so an empty name fails.
        string pattern = @"^[a-zA-Z0-9_-]+$";
        return Regex.IsMatch(input, pattern);
    }

    public static bool Exists(string name)
    {
        // Replace spaces with underscores and trim
        string sanitizedName = name.Trim().Replace(' ', '_');

        if (!IsAlphanumeric(sanitizedName))
        {
            throw new FormatException($"The key name '{name}' contains non-alphanumeric characters. " +
                "It must only contain A-Z, a-z, 0-9.");
        }

        string filePath = Path.Combine(GetStoragePath(), sanitizedName);
        return File.Exists(filePath);
    }
}
